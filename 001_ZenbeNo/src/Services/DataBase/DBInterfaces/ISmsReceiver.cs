namespace ZenbeNo.Services.DataBase.DBInterfaces
{
    //Android SMS receiver that fills the login ID and PIN (SmsReceiver in the Android head)
    public interface ISmsReceiver
    {
    }
}
