/*
 * Wraps AndroidMessage as a one-button "Ok" message. Create returns a Message whose OnComplete
 * fires when the native message completes.
 */
using System;

namespace AlleTro {
	public class Message {
		
		public static Message Create(string title, string content)
		{
			Message message = new Message();
			AndroidMessage androidMessage = AndroidMessage.Create(title, content, "Ok");
			androidMessage.OnComplete += message.OnMessageComplete;
			
			return message;
		}
		
		public void OnMessageComplete()
		{
			OnComplete();
		}
		
		public Action OnComplete = delegate(){ };
	}
}
