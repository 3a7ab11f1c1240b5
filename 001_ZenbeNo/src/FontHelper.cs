namespace ZenbeNo
{
    //Font families the XAML pages name with {x:Static local:FontHelper._Font...}
    public static class FontHelper
    {
        public static readonly string _FontRegular = "Fonts/Roboto-Regular.ttf#Roboto-Regular";
        public static readonly string _FontMedium = "Fonts/Roboto-Medium.ttf#Roboto-Medium";
        public static readonly string _FontSemibold = "Fonts/Roboto-Medium.ttf#Roboto-Medium";
        public static readonly string _FontBold = "Fonts/Roboto-Bold.ttf#Roboto-Bold";
    }
}
