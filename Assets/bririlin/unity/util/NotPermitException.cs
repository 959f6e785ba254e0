using System;

namespace bririlin.unity.util
{

	/// <summary>
	/// Not permit exception.
	/// </summary>
	public class NotPermitException : BririlinException
	{

		/// <summary>
		/// The type.
		/// </summary>
		private PermissionType type_;

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public PermissionType Type
		{
			get
			{
				return type_; 
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.NotPermitException"/> class.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="message">Message.</param>
		/// <param name="displayMessage">Display message.</param>
		/// <param name="exception">Exception.</param>
		public NotPermitException(PermissionType type, string message, string displayMessage, System.Exception exception) : base(message, displayMessage, exception)
		{
			type_ = type;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="bririlin.unity.util.NotPermitException"/> class.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="message">Message.</param>
		/// <param name="exception">Exception.</param>
		public NotPermitException(PermissionType type, string message, System.Exception exception) : base(message, "", exception)
		{
			// This overload passes an empty display message to the base and then builds
			// displayMessage_ itself from the permission type.
			type_ = type;
			// Storage gets its own text. Any other type gets the generic "turn on all app
			// permissions and restart" text.
			if (type == NotPermitException.PermissionType.Storage)
			{
				displayMessage_= "権限：ストレージを許可して起動し直してください。<br>※ゲームの保存に必要となります。";
			}
			else
			{
				displayMessage_= "アプリの設定画面から「アプリの権限」をすべてオンにして再起動して下さい。";
			}
			// The localized text is followed by "<br>" and the raw message, so the message is
			// always shown under it.
			displayMessage_ = Language.LT(displayMessage_) + "<br>" + message;
		}

		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			// When an inner exception exists, its text is reported instead, so logs show the
			// original cause rather than this wrapper.
			if (InnerException != null)
			{
				return InnerException.ToString();
			}
			return base.ToString();
		}

		/// <summary>
		/// Permission type.
		/// </summary>
		public enum PermissionType : int
		{
			Storage = 0,
		}
	}
}
