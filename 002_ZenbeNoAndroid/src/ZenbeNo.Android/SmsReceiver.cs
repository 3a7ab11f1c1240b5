/*
 * Reads incoming SMS broadcasts on Android: it decodes each PDU in the intent into a message,
 * joins the parts into one text headed by the first sender, and collects every digit in that text.
 * The digits fill two shared values in ApiConstants, a verification code and a login user ID. When
 * the sender and wording match the registration message, it then calls LoginPage.GetSMS, after
 * those values are already set.
 */
using Android.Content;
using Android.OS;
using Android.Telephony;
using ZenbeNo.PCLUtils;
using System;
using System.Linq;
using System.Text;

namespace ZenbeNo.Droid
{
    [BroadcastReceiver(Label = "SMS Receiver")]
    [Android.App.IntentFilter(new[] { "android.provider.Telephony.SMS_RECEIVED" })]
    public class SmsReceiver : BroadcastReceiver, Services.DataBase.DBInterfaces.ISmsReceiver
    {
        public static readonly string IntentAction = "android.provider.Telephony.SMS_RECEIVED";
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action != IntentAction)
                {
                    return;
                }

                var bundle = intent.Extras;

                if (bundle == null)
                {
                    return;
                }

                // The pdus extra holds one raw PDU per message part, and a long SMS arrives as
                // several parts.
                var jObjects = global::Android.Runtime.JNIEnv.GetArray<global::Java.Lang.Object>(bundle.Get("pdus").Handle); // pdus is the keyword for sms
                var messageObj = new SmsMessage[jObjects.Length];
                var str = new StringBuilder();
                string phoneNumber = null;
                for (var i = 0; i < messageObj.Length; i++)
                {

                    // get the sms byte data, stored by jObjects
                    var pduBytes = new byte[global::Android.Runtime.JNIEnv.GetArrayLength(jObjects[i].Handle)];

                    // copy content of jobjects to pdubytes, now it is in byte format
                    global::Android.Runtime.JNIEnv.CopyArray(jObjects[i].Handle, pduBytes);

                    // set sms message object with values , conversion to byte to string type data
                    messageObj[i] = SmsMessage.CreateFromPdu(pduBytes);
                    // Only the first part's sender is kept, and it is what the sender check
                    // further down tests.
                    if (phoneNumber == null)
                    {
                        phoneNumber = messageObj[i].OriginatingAddress;
                    }

                    // all sms 's  are concatenated to a string 
                    if (str.Length == 0)        // first sms only
                    {
                        // The first part adds the sender and body lines, and each later part adds
                        // only ":" plus its body, so three parts give "SMS From: x\nBody:
                        // a:b:c\n".
                        str.Append("SMS From: " + messageObj[i].OriginatingAddress + System.Environment.NewLine +
                             "Body: " + messageObj[i].MessageBody + System.Environment.NewLine);

                    }
                    else
                    {
                        str.Append(":" + messageObj[i].MessageBody);
                    }
                }


                string smsText = str.ToString();
                string smsCheck = str.ToString();
                // Only this exact header text is removed, so for other senders any digits in the
                // sender address also reach the digit scan.
                smsText = smsText.Replace("SMS From: AB - ABSMSC\nBody: You have been registered as an IOU user, Credentials are...", "");
                smsText = smsText.Replace("\n", "");
                smsText = smsText.Replace(" ", "");

                string numbersOnly = "";
                // For a body "code 1234 id 9876543210", the scan gives "12349876543210".
                for (int k = 0; k < smsText.Length; k++)
                {
                    if (Char.IsDigit(smsText[k]))
                    {
                        numbersOnly = numbersOnly + smsText[k];
                    }
                }
                if (numbersOnly.Length > 0)
                {
                    // This runs only when at least one digit was found; otherwise the earlier code
                    // is left in place.
                    ApiConstants.verificationCode = StringExtension.GetLast(numbersOnly, 4);
                }
                try
                {
                    // Take returns the first 10 digits, or all of them if there are fewer. The
                    // example above gives "1234987654".
                    ApiConstants.LoginUserIDinSignIn = new String(Enumerable.ToArray(Enumerable.Take(numbersOnly, 10)));
                }
                catch(Exception ex)
                {
                    ex.Message.ToString();
                }


                // smsCheck keeps the unstripped text so that the phrase, spaces included, can
                // still be matched. Both branches make the same call.
                if (phoneNumber != null && phoneNumber.EndsWith("ABSMSC") && smsCheck.Contains("You have been registered as an IOU user, Credentials are..."))
                {
                    ZenbeNo.XAML.LoginPage.GetSMS();
                }
                else if (phoneNumber != null && phoneNumber.EndsWith("ABSMSC") && smsCheck.Contains("Credentials are..."))
                {
                    ZenbeNo.XAML.LoginPage.GetSMS();
                }
            }
            catch (Exception ex)
            {
                // Any failure while decoding or parsing is swallowed, so the broadcast ends
                // without changing the login page.
                ex.Message.ToString();
            }
        }

        
    }
}
