namespace ZenbeNo.Services.WebAPI.WebApiInterfaces
{
    //Thread web API services (the calls are static members of ThreadinfoApiServices)
    public interface IThreadinfoApiServices
    {
    }
}
