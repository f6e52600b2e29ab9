/*
 * A settings panel view. Its public button handlers raise matching events only when something is
 * subscribed. It also swaps the music and sound icons, toggles its content and sizes its
 * background to fit the row of buttons. Awake activates the play-service button before
 * SetPanelSize is used, and the width comes from _btnsCount and _btnOffset.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

public class PanelSettings : UIViewBase
{
	[SerializeField]
	private GameObject _panelContent;
	[SerializeField]
	private Image _imageMusic;
	[SerializeField]
	private Image _imageSound;
	[SerializeField]
	private RectTransform _panelBg;
	[SerializeField]
	private Button _btnPlayService;
	[SerializeField]
	private Button _btnSound;
	[SerializeField]
	private int _btnsCount;
	[SerializeField]
	private int _btnOffset;

	public event Action SoundClicked;

	public event Action MusicClicked;

	public event Action CreditsClicked;

	public event Action FacebookClicked;

	public event Action SettingsClicked;

	public void SetPanelContentVisible(bool isVisible)
	{
		this._panelContent.SetActive(isVisible);
	}

	public bool IsVisiblePanelContent()
	{
		// activeSelf reflects only this object's own flag, not whether a parent is hidden.
		return this._panelContent.activeSelf;
	}

	public void OnButtonSoundClick()
	{
		this.OnSoundClicked();
	}

	public void OnButtonMusicClick()
	{
		this.OnMusicClicked();
	}

	public void OnButtonCreditsClick()
	{
		this.OnCreditsClicked();
	}

	public void OnButtonFacebookClick()
	{
		this.OnFacebookClicked();
	}

	public void OnButtonSettingsClick()
	{
		this.OnSettingsClicked();
	}

	private void OnSoundClicked()
	{
		// With no subscribers the event is null, and invoking it would throw.
		if (this.SoundClicked != null)
		{
			this.SoundClicked();
		}
	}

	private void OnMusicClicked()
	{
		if (this.MusicClicked != null)
		{
			this.MusicClicked();
		}
	}

	private void OnCreditsClicked()
	{
		if (this.CreditsClicked != null)
		{
			this.CreditsClicked();
		}
	}

	private void OnFacebookClicked()
	{
		if (this.FacebookClicked != null)
		{
			this.FacebookClicked();
		}
	}

	private void OnSettingsClicked()
	{
		if (this.SettingsClicked != null)
		{
			this.SettingsClicked();
		}
	}

	public void SetImageMusic(Sprite sprite)
	{
		this._imageMusic.sprite = sprite;
	}

	public void SetImageSound(Sprite sprite)
	{
		this._imageSound.sprite = sprite;
	}

	private void SetPlayServiceVisible()
	{
		if (this._btnPlayService == null)
		{
			return;
		}
		bool flag = true;
		this._btnPlayService.gameObject.SetActive(flag);
		if (!flag)
		{
			this._btnsCount--;
		}
	}

	public void SetPanelSize()
	{
		float width = this._btnSound.GetComponent<RectTransform>().rect.width;
		// The width is the buttons plus one gap before each and one after the last. For example, 4
		// buttons 100 wide with an offset of 10 give 400 + 5 × 10 = 450.
		float x = width * (float)this._btnsCount + (float)(this._btnsCount + 1) * (float)this._btnOffset;
		float height = this._panelBg.rect.height;
		// Only the width changes; the current height is kept.
		this._panelBg.sizeDelta = new Vector2(x, height);
	}

	private void Awake()
	{
		this.SetPlayServiceVisible();
	}
}
