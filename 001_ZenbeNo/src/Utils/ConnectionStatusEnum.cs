namespace ZenbeNo.Utils
{
    //ConnectionStatusID of a patient link (patientslist)
    public enum ConnectionStatusEnum
    {
        Rejectedbydoctor = 7
    }
}
