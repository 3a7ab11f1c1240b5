/*
 * Shapes for notification data: request fields per doctor, rows for doctor connections, threads
 * and posts, and a response wrapper. The wrapper groups the three row lists with a success flag,
 * messages, a count and a RefreshDateTime. Only the wrapper has behaviour, a constructor that
 * starts its lists empty.
 */
using System.Collections.Generic;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class DoctorNotifyModel
    {
        public int DoctorID { get; set; }
        public string Type { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }

    public class NotifyMyDoctorsListModel
    {
        public int mydoctorsid { get; set; }
        public int userid { get; set; }
        public string UserName { get; set; }
        public int doctorid { get; set; }
        public string doctorusername { get; set; }
        public bool PatientStatus { get; set; }
        public int ConnectionStatusID { get; set; }
        public string ConnectionStatusName { get; set; }
        public bool IsDeleted { get; set; }
        public string LastUpdated { get; set; }
        public string RefreshDateTime { get; set; }
    }
    /// <summary>
    /// Thread rows carry a PostId and post rows carry a ThreadId. Both are plain ints, and nothing
    /// here checks that they refer to each other.
    /// </summary>
    public class NotifyThreadModel
    {
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int ThreadId { get; set; }
        public string Title { get; set; }
        public string ContentType { get; set; }
        public string TextMessage { get; set; }
        public bool Isdeleted { get; set; }
        public int ActiveStatus { get; set; }
        public string ActiveStatusName { get; set; }
        public string LastUpdated { get; set; }
        public string RefreshDateTime { get; set; }
        public int PostId { get; set; }
    }
    public class NotifyPostModel
    {
        public int PostId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int UserTypeId { get; set; }
        public int ThreadId { get; set; }
        public int ContentTypeId { get; set; }
        public string ContentTypeName { get; set; }
        public bool Isdeleted { get; set; }
        public string LastUpdated { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class GetNotifyListresponse
    {
        public bool IsSuccessful { get; set; }
        public string ErrorMessage { get; set; }
        public string SuccessMessage { get; set; }
        /// <summary>
        /// CountValue is a separate int and is not computed from the list sizes, so it can differ
        /// from, say, ObjNotifyMyDoctorsList.Count.
        /// </summary>
        public int CountValue { get; set; }
        public string RefreshDateTime { get; set; }
        public List<NotifyMyDoctorsListModel> ObjNotifyMyDoctorsList { get; set; }
        public List<NotifyThreadModel> objNotifyThreadList { get; set; }
        public List<NotifyPostModel> objNotifyPostList { get; set; }

        /// <summary>
        /// Starting each list empty lets callers Add rows or read Count without a null check. With
        /// Json.NET defaults, the existing lists are reused and filled from the payload, but a key
        /// sent as an explicit null still replaces a list with null.
        /// </summary>
        public GetNotifyListresponse()
        {
            ObjNotifyMyDoctorsList = new List<NotifyMyDoctorsListModel>();
            objNotifyThreadList = new List<NotifyThreadModel>();
            objNotifyPostList = new List<NotifyPostModel>();
        }
    }
    public class ListOfNotifyModel
    {
        public string Notification { get; set; }
        public int RoleID { get; set; }
    }
}
