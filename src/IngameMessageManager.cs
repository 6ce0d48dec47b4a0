using UnityEngine;

/// <summary>
/// Shows a short in-game message that fades out. MessageLabel should sit on its own object, since
/// that object is hidden between messages.
/// </summary>
public class IngameMessageManager : MonoBehaviour
{
	public static IngameMessageManager Instance;

	public UILabel MessageLabel;

	private float TimeLeft;
	private float FadeDuration;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void ShowMessage(string Message, float Duration, float FadeTime, bool KeepCurrent)
	{
		MessageLabel.text = Message;
		TimeLeft = Duration;
		FadeDuration = FadeTime;
		SetAlpha(1f);
		MessageLabel.gameObject.SetActive(true);
	}

	void Update()
	{
		if(TimeLeft <= 0)
		{
			return;
		}
		TimeLeft -= Time.deltaTime;
		if(TimeLeft <= 0)
		{
			MessageLabel.gameObject.SetActive(false);
		}
		else if(TimeLeft < FadeDuration)
		{
			SetAlpha(TimeLeft / FadeDuration);
		}
	}

	private void SetAlpha(float Alpha)
	{
		Color LabelColor = MessageLabel.color;
		LabelColor.a = Alpha;
		MessageLabel.color = LabelColor;
	}
}
