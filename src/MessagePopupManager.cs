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
		if(TitleLabel != null)
		{
			TitleLabel.text = Title;
		}
		if(MessageLabel != null)
		{
			MessageLabel.text = Message;
		}
		if(PopupContainer != null)
		{
			PopupContainer.SetActive(true);
		}
	}
}
