using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    // Items of ThreadDetailsModel: the same members as the thread tables they are stored in.
    public class ObjVideoPostedList : threadvideopostlist
    {
    }

    public class ObjPhotoPostedList : threadphotopostlist
    {
    }

    public class ObjMyReportList : threadreportlist
    {
    }

    public class ObjMyPrescriptionsList : threadprescriptionslist
    {
    }
}
