/*
 * Sets the popup's title and message text, then activates its container; the labels keep that text
 * until the next call.
 */
using UnityEngine;

public class MessagePopupManager : MonoBehaviour
{
	public static MessagePopupManager Instance;

	public GameObject PopupContainer;
	public UILabel TitleLabel;
	public UILabel MessageLabel;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void ShowMessage(string Title, string Message)
	{
		TitleLabel.text = Title;
		MessageLabel.text = Message;
		PopupContainer.SetActive(true);
	}
}
