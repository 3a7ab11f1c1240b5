namespace ZenbeNo.Enums
{
    // api ids of the lastrefreshapi / patientlastrefreshapi watermarks
    public enum ApiTypeEnum
    {
        PatientBPDetails = 169
    }

    // the page an image taken or picked belongs to
    public enum Navigation
    {
        DoctorProfile
    }
}
