/*
 * Template list entry whose TextField is filled by TemplatesPanelView with the template text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
    public class TemplateMessageView : SelectableElementView
	{
        public Text TextField;
    }
}
