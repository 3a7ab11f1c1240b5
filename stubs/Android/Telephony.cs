// Stand-in for Mono.Android (Android.Telephony, Android.Provider.Telephony): SMS messages read from PDUs.
// PDU format of this stand-in (not GSM 03.40): bytes 0-1 = length N of the sender (unsigned, big-endian),
// bytes 2..2+N-1 = sender (UTF-8), the remaining bytes = message body (UTF-8).
// An SMS_RECEIVED intent carries extras "pdus" = object[] of byte[] PDUs and "format" = "3gpp";
// SmsReceiver code reads it unchanged through Bundle.Get("pdus").Handle, JNIEnv.GetArray/GetArrayLength/CopyArray and SmsMessage.CreateFromPdu.
using System;
using System.Linq;
using System.Text;
using Android.Content;

namespace Android.Telephony
{
	public sealed class SmsMessage : Java.Lang.Object
	{
		SmsMessage(string from, string body) { OriginatingAddress = from; MessageBody = body; }

		public string OriginatingAddress { get; }
		public string MessageBody { get; }
		public string DisplayOriginatingAddress => OriginatingAddress;
		public string DisplayMessageBody => MessageBody;
		public long TimestampMillis { get; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		[Obsolete("deprecated")]
		public static SmsMessage CreateFromPdu(byte[] pdu) => CreateFromPdu(pdu, "3gpp");

		public static SmsMessage CreateFromPdu(byte[] pdu, string format)
		{
			if (pdu == null || pdu.Length < 2)
				return null;
			int n = (pdu[0] << 8) | pdu[1];
			if (2 + n > pdu.Length)
				return null;
			return new SmsMessage(Encoding.UTF8.GetString(pdu, 2, n), Encoding.UTF8.GetString(pdu, 2 + n, pdu.Length - 2 - n));
		}

		/// <summary>Stand-in addition: the PDU (format in the file header) for an SMS from <paramref name="originatingAddress"/>.</summary>
		public static byte[] EncodePdu(string originatingAddress, string messageBody)
		{
			var from = Encoding.UTF8.GetBytes(originatingAddress ?? "");
			var body = Encoding.UTF8.GetBytes(messageBody ?? "");
			if (from.Length > 0xffff)
				throw new ArgumentException("sender too long", nameof(originatingAddress));
			return new[] { (byte)(from.Length >> 8), (byte)(from.Length & 0xff) }.Concat(from).Concat(body).ToArray();
		}

		/// <summary>Stand-in addition: the intent the system broadcasts when SMS arrive, holding these PDUs (deliver it with Context.SendBroadcast).</summary>
		public static Intent NewSmsReceivedIntent(params byte[][] pdus)
		{
			var intent = new Intent(Android.Provider.Telephony.Sms.Intents.SmsReceivedAction);
			var extras = new Android.OS.Bundle();
			extras.Put("pdus", pdus.Cast<object>().ToArray());
			extras.PutString("format", "3gpp");
			intent.PutExtras(extras);
			return intent;
		}
	}
}

namespace Android.Provider
{
	public static class Telephony
	{
		public static class Sms
		{
			public static class Intents
			{
				public const string SmsReceivedAction = "android.provider.Telephony.SMS_RECEIVED";
			}
		}
	}
}
