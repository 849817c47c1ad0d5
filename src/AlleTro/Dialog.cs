/*
 * Wraps AndroidDialog as a two-button prompt. Create shows it and returns a Dialog whose
 * OnComplete gets true for the YES result and false for any other.
 */
using System;

namespace AlleTro {
	public class Dialog
	{

		public static Dialog Create(string title, string message, string yes, string no)
		{
			Dialog dialog = new Dialog();
			AndroidDialog androidDialog = AndroidDialog.Create(title, message, yes, no);
			androidDialog.ActionComplete += dialog.OnDialogComplete;
			
			return dialog;
		}

		public void OnDialogComplete(AndroidDialogResult result)
		{
			if (AndroidDialogResult.YES == result)
			{
				OnComplete(true);
			} else
			{
				OnComplete(false);
			}
		}

		public Action<bool> OnComplete = delegate(bool result){ };
	}
}
