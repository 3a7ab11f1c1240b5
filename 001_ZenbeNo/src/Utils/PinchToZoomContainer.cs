using System;
using Xamarin.Forms;

namespace ZenbeNo.Utils
{
    // The view the large-image pages put their image in: a pinch scales its content (never below its own size).
    public class PinchToZoomContainer : ContentView
    {
        double currentScale = 1;
        double startScale = 1;

        public PinchToZoomContainer()
        {
            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
            }
            else if (e.Status == GestureStatus.Running)
            {
                currentScale += (e.Scale - 1) * startScale;
                currentScale = Math.Max(1, currentScale);
                Content.Scale = currentScale;
            }
        }
    }
}
