namespace ZenbeNo.Models
{
    //A chat message of ThreadPostView (its PostMessageDetails list)
    public class MessagesModel
    {
    }
}
