/*
 * Connects the reply page's back and attachment buttons to their capture and picker routines, and
 * builds three DataTemplates that draw each attachment as a 55×50 tappable thumbnail with a 3-unit
 * margin. The image template binds its picture to each item's ImagePath, while the audio and video
 * templates show a fixed green icon instead. Taps go to OnImageClicked, OnAudioClicked or
 * OnVideoClicked, with the tapped view as sender.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Plugin.Messaging;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Connectivity;

namespace ZenbeNo.XAML
{
    public partial class ThreadPostReplyView : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// On-screen back reuses the page's OnBackButtonPressed, so it follows the same path as the
        /// system back key.
        /// </summary>
        void OnBackClicked(object s, EventArgs e)
        {
            OnBackButtonPressed();
        }
        void OnCloseClickedCamera(object s,EventArgs e)
        {
            OpenPop();
        }
        void OnCloseClickedAudio(object s, EventArgs e)
        {
            AudioRecord();
        }
        void OnShowRecordClicked(object s, EventArgs e)
        {
            ShowRecord();
        }
        void OnFilesClicked(object s, EventArgs e)
        {
            FromGallery();
        }
        void OnCameraClicked(object s, EventArgs e)
        {
            TakePhoto();
        }
        void OnVideoGallaryClicked(object s, EventArgs e)
        {
            PickVideo();
        }
        void OnVideosClicked(object s, EventArgs e)
        {
            TakeVideo();
        }
        DataTemplate ThreadImageTemplate()
        {
            return new DataTemplate(() =>
            {
                // The image and video templates wrap the Image in a horizontal StackLayout; the
                // audio template returns the Image alone.
                var stack = new StackLayout { Orientation = StackOrientation.Horizontal };
                var image = new Image
                {
                    StyleId = "imv_threadimg",
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 55,
                    HeightRequest = 50,
                    Margin = new Thickness(3, 3, 3, 3)
                };
                // Bound per item, so an item without a usable ImagePath leaves the thumbnail blank
                // while the cell still renders.
                image.SetBinding(Image.SourceProperty, "ImagePath");
                // The factory runs once per created cell, so each thumbnail gets its own
                // recognizer and handler subscription.
                var tap = new TapGestureRecognizer();
                tap.Tapped += OnImageClicked;
                image.GestureRecognizers.Add(tap);
                stack.Children.Add(image);
                return stack;
            });
        }
        DataTemplate ThreadAudioTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    StyleId = "imv_threadaudio",
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(3, 3, 3, 3),
                    WidthRequest = 55,
                    HeightRequest = 50,
                    Source = ImageSource.FromFile(Device.RuntimePlatform == Device.WinPhone ? "Assets/speaker_green.png" : "speaker_green.png")
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += OnAudioClicked;
                image.GestureRecognizers.Add(tap);
                return image;
            });
        }
        DataTemplate ThreadVideoTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout { Orientation = StackOrientation.Horizontal };
                var image = new Image
                {
                    StyleId = "imv_threadvideo",
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 55,
                    HeightRequest = 50,
                    Margin = new Thickness(3, 3, 3, 3),
                    Source = ImageSource.FromFile(Device.RuntimePlatform == Device.WinPhone ? "Assets/videogreen.png" : "videogreen.png")
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += OnVideoClicked;
                image.GestureRecognizers.Add(tap);
                stack.Children.Add(image);
                return stack;
            });
        }
    }
}
