/*
 * Holds part of the dashboard page's command surface: a settable ICommand property, two
 * ICommand-typed bindable properties with null defaults, and a page-level PropertyChanged event
 * raised through a helper that fills in the caller's member name.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using ZenbeNo.Helpers;
using ZenbeNo.Models;
using ZenbeNo.Resources;
using ZenbeNo.Services;
using ZenbeNo.ViewModels;
using ZenbeNo.Extentions;
using SQLite;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML

{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {

        /// <summary>
        /// Raised only through InvokePropertyChanged below.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Because of CallerMemberName, calling this with no argument from a property setter passes
        /// that property's name automatically.
        /// </summary>
        private void InvokePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Raising is skipped when no handler is attached, so calls made before any binding
            // exists do nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // region element
        public ICommand DocumentCommand { get; set; }

        /// <summary>
        /// Until a command is bound or set, reading this property yields null.
        /// </summary>
        public static readonly BindableProperty DocumentClickedProperty =
          BindableProperty.Create(propertyName: "DocumentClicked",
                                  returnType: typeof(ICommand),
                                  declaringType: typeof(DashboardPage),
                                  defaultValue: null);



        /// <summary>
        /// Also ICommand-typed with a null default.
        /// </summary>
        public static readonly BindableProperty UploadDoctorCertificateProperty =
              BindableProperty.Create(propertyName: "UploadClicked",
                                      returnType: typeof(ICommand),
                                      declaringType: typeof(KyleRadioButton),
                                      defaultValue: null);



    }
}
