namespace ZenbeNo.PCLUtils.AppEnums
{
    //Api ids of the lastrefreshapi watermarks (LastRefreshDBServices)
    public enum eApi
    {
        GetPatientDiscussionListInActive = 145
    }
}
