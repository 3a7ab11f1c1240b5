using Xamarin.Forms;
using ZenbeNo.CustomRenders;

namespace ZenbeNo.XAML
{
    //The views that the page's own InitializeComponent builds and no part declares, and the loaders it gives its carousels
    //(the cell templates of ThreadPostReplyView.AttachmentTemplates).
    public partial class ThreadPostReplyView : ContentPage
    {
        private ThreadPostReplyView cnt_page;
        private ToolbarItem cnt_pagename;
        private ToolbarItem btn_close;
        private ToolbarItem imv_back;
        private Entry cent_entertext;
        private CarouselLayout lv_threadimages;
        private CarouselLayout lv_threadaudio;
        private CarouselLayout lv_threadvideo;
        private Image imv_send;
        private Label lbl_ponote;
        private Image imv_speakicon;
        private Image imv_cameraicon;
        private Grid Gd_main;
        private StackLayout st_mic;
        private Label lbl_VoiceRecord;
        private Image imv_close;
        private Image imv_micgreen;
        private Label lbl_timer;
        private Label lbl_taptospeak;
        private Button btn_retry;
        private Button btn_save;
        private Frame fr_micrecord;
        private Label lbl_camerapop;
        private Image imv_close_cam;
        private Image imv_gallery;
        private Image imv_camera;
        private Image imv_vidgallery;
        private Image imv_video;
        private Frame fr_camera;
        private ContentView cnt_actBackgnd;
        private ActivityIndicator ai_loader;
        private Label lbl_loatext;
        private StackLayout st_layer;
        private Grid gri_main;

        object LoadThreadImageTemplate()
        {
            return ThreadImageTemplate().CreateContent();
        }

        object LoadThreadAudioTemplate()
        {
            return ThreadAudioTemplate().CreateContent();
        }

        object LoadThreadVideoTemplate()
        {
            return ThreadVideoTemplate().CreateContent();
        }
    }
}
