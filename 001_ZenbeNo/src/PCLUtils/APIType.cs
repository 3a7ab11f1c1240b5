namespace ZenbeNo.PCLUtils
{
    //Api ids of the lastrefreshapi watermarks (LastRefreshDBServices)
    public enum APIType
    {
        GetUserReportsApi = 122,
        GetUserPrescriptionsAsyncApi = 123,
        GetUserMedicinesAsyncApi = 124,
        GetUserDiscussionAsyncApi = 143,
        GetUserFAIAsyncApi = 173
    }
}
