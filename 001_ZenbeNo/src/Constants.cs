namespace ZenbeNo
{
    public static class Constants
    {
        //ConnectionStatusID of a patient link (patientslist)
        public enum patientconnectiontypes
        {
            active = 1,
            pending = 2,
            patconsentpending = 7,
            doctorconsentpending = 8
        }
    }
}
