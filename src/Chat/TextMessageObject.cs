using System;

namespace Chat
{
 	/// <summary>
	/// Представляет сообщение-текст. Хасится где угодно: в шаблонах, в списке сообщений, набирается пользователем и так далее
	/// Класс модели модели данных
	/// </summary>
	public class TextMessageObject : MessageContentObject, ISelectable<TextMessageObject>
	{
		public TextMessageObject() { }
		public TextMessageObject(string text)
		{
			Value = text;
		}

		/// <summary>
		/// Note text
		/// </summary>
		public string Value;

		/// <summary>
		/// Обработка на конкретном элементе, когда пользователь выбирает его
		/// </summary>
		public event Action<TextMessageObject> Selected;

		/// <summary>
		/// Raises Selected with this object; does nothing when nobody has subscribed.
		/// </summary>
		public void OnSelected()
		{
			if (Selected != null)
			{
				Selected(this);
			}
		}
	}
}
