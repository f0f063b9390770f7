/*
 * Lays out an eight-page tutorial panel and lets the player page through it. Initialize sizes the
 * background from the UI root's active height and the screen aspect, derives margins, a band of
 * one fifth of the height and an icon size, then places every page's widgets by setting anchor
 * offsets from those shared values. Show opens page 1, the previous and next handlers step through
 * the pages via the CurrentPart setter, and Close tells the battle view the tutorial ended and
 * hides the panel.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	private BattleGUIView battleGUIView;
	private Transform[] parts = new Transform[8];
	/// <summary>
	/// One-based page number, kept in 1 to 8 by the CurrentPart setter.
	/// </summary>
	private int currentPart = 1;
	private int messageFontSize;
	private int height, width, verticalMargin, horizontalMargin, verticalPartHeight, halfWidth, iconHeight;
	private UILabel indexLabel;
	
	public Tutorial Initialize(BattleGUIView battleGUIView) {
		this.battleGUIView = battleGUIView;
		
		// fits the background to the screen
		UISprite background = GetComponent<UISprite>();
		UISpriteData backgroundData = background.GetAtlasSprite();
		height = transform.parent.GetComponent<UIRoot>().activeHeight;
		// Width follows the screen aspect at the root's fixed height: 720 on a 1920 by 1080 screen
		// gives 1280.
		width = height * Screen.width / Screen.height;
		// Offsets of plus and minus half the height and half the width give the background the
		// full computed size.
		background.topAnchor.absolute = (int)(height / 2f);
		background.bottomAnchor.absolute = -background.topAnchor.absolute;
		background.rightAnchor.absolute = (int)(width / 2f);
		background.leftAnchor.absolute = -background.rightAnchor.absolute;
		background.ResetAndUpdateAnchors();
		
		// Margins are 2.5% of each side and the height is cut into five bands: header, three for
		// content, footer; 720 by 1280 gives margins of 18 and 32 and a band of 144.
		verticalMargin = (int)(0.025f * height);
		horizontalMargin = (int)(0.025f * width);
		verticalPartHeight = (int)(height / 5f);
		halfWidth = (int)(width / 2f);
		// The icon is three quarters of half the content bands less a margin: (144 * 3 - 18) / 2 *
		// 0.75 = 155.25, cut to 155.
		iconHeight = (int)((verticalPartHeight * 3 - verticalMargin) / 2f * 0.75f);
		
		// The header must run before the pages, since it sets messageFontSize, which they all
		// read; the footer sets indexLabel, which the CurrentPart setter writes to.
		InitializeHeader();
		InitializeFooter();
		InitializePart_1();
		InitializePart_2();
		InitializePart_3();
		InitializePart_4();
		InitializePart_5();
		InitializePart_6();
		InitializePart_7();
		InitializePart_8();
		
		return this;
	}
	
	public void Show() {
		gameObject.SetActive(true);
		// Going through the setter shows page 1, hides the rest, refreshes the index label and
		// plays the browse sound.
		CurrentPart = 1;
	}
	
	private void InitializeHeader() {
		UILabel title = transform.FindChild("Title").GetComponent<UILabel>();
		// The title takes four fifths of the header band and its font four fifths of that;
		// messages get 60% of four fifths of the title font, so a 144 band gives 115, 92 and 44.
		int titleHeight = (int)(verticalPartHeight * 4f / 5f);
		title.topAnchor.absolute = -verticalMargin;
		title.bottomAnchor.absolute = -titleHeight - verticalMargin * 2;
		title.leftAnchor.absolute = 0;
		title.rightAnchor.absolute = 0;
		title.ResetAndUpdateAnchors();
		title.fontSize = (int)(titleHeight * 4f / 5f);
		messageFontSize = (int)(title.fontSize * 4f / 5f * 0.6f);
	}
	
	private void InitializeFooter() {
		Transform footer = transform.FindChild("Footer");
		UISprite closeButton = footer.FindChild("Close").GetComponent<UISprite>();
		closeButton.bottomAnchor.absolute = verticalMargin;
		closeButton.topAnchor.absolute = verticalPartHeight - verticalMargin;
		// With halfWidth 640 the close button's offsets are -480 and -160, a width of half of
		// halfWidth ending a quarter of it from the anchor.
		closeButton.rightAnchor.absolute = -(int)(halfWidth / 4f);
		closeButton.leftAnchor.absolute = -(int)(halfWidth / 2f) + closeButton.rightAnchor.absolute;
		closeButton.ResetAndUpdateAnchors();
		
		UILabel closeButtonLabel = footer.FindChild("Label").GetComponent<UILabel>();
		closeButtonLabel.topAnchor.absolute = 0;
		closeButtonLabel.bottomAnchor.absolute = 0;
		// The label is inset a tenth of the button width each side, 32 for a 320 wide button; its
		// font is four fifths of a band less two margins, 86 here.
		closeButtonLabel.leftAnchor.absolute = (int)((closeButton.rightAnchor.absolute - closeButton.leftAnchor.absolute) / 10f);
		closeButtonLabel.rightAnchor.absolute = -closeButtonLabel.leftAnchor.absolute;
		closeButtonLabel.fontSize = (int)((verticalPartHeight - 2 * verticalMargin) * 4f / 5f);
		closeButtonLabel.ResetAndUpdateAnchors();
		
		// The arrow slot is a fifth of halfWidth, 128 at a width of 1280, and sets the index
		// label's offsets and the arrows' position within it.
		int arrowButtonSlotHeight = (int)(halfWidth / 5f);
		indexLabel = footer.FindChild("Index").GetComponent<UILabel>();
		indexLabel.leftAnchor.absolute = (int)(halfWidth / 2f) - (int)(arrowButtonSlotHeight / 2f);
		indexLabel.rightAnchor.absolute = arrowButtonSlotHeight;
		indexLabel.ResetAndUpdateAnchors();
		indexLabel.fontSize = closeButtonLabel.fontSize;
		
		UISprite previousButton = footer.FindChild("Previous").GetComponent<UISprite>();
		// Arrow buttons are squares of a band less two margins, 108 here; Previous gets offsets
		// -(64 - 54) = -10 on the right and -118 on the left.
		float arrowButtonHeight = verticalPartHeight - verticalMargin * 2;
		float arrowButtonWidth = arrowButtonHeight;
		previousButton.rightAnchor.absolute = -(int)(arrowButtonSlotHeight / 2f - arrowButtonWidth / 2f);
		previousButton.leftAnchor.absolute = (int)(previousButton.rightAnchor.absolute - arrowButtonWidth);
		previousButton.ResetAndUpdateAnchors();
		
		UISprite nextButton = footer.FindChild("Next").GetComponent<UISprite>();
		// Next mirrors Previous by negating and swapping its offsets, so -118 and -10 become 10
		// and 118.
		nextButton.leftAnchor.absolute = -previousButton.rightAnchor.absolute;
		nextButton.rightAnchor.absolute = -previousButton.leftAnchor.absolute;
		nextButton.ResetAndUpdateAnchors();
		
		closeButton.gameObject.SetActive(true);
		previousButton.gameObject.SetActive(true);
		nextButton.gameObject.SetActive(true);
	}
	
	private void InitializePart_1() {
		parts[0] = transform.FindChild("Part 1");
		UILabel part_1_message = parts[0].FindChild("Message").GetComponent<UILabel>();
		part_1_message.leftAnchor.absolute = horizontalMargin;
		part_1_message.rightAnchor.absolute = -part_1_message.leftAnchor.absolute;
		// The page 1 message spans the three content bands: offsets of plus and minus one and a
		// half bands, 216 at a 144 band.
		part_1_message.topAnchor.absolute = (int)(verticalPartHeight * 3 / 2f);
		part_1_message.bottomAnchor.absolute = -part_1_message.topAnchor.absolute;
		part_1_message.ResetAndUpdateAnchors();
		part_1_message.fontSize = messageFontSize;
	}

	private void InitializePart_2() {
		parts[1] = transform.FindChild("Part 2");
		UISprite part_2_powerIcon = parts[1].FindChild("Power Icon").GetComponent<UISprite>();
		part_2_powerIcon.topAnchor.absolute = iconHeight;
		part_2_powerIcon.bottomAnchor.absolute = (int)(verticalMargin / 2f);
		part_2_powerIcon.leftAnchor.absolute = horizontalMargin;
		part_2_powerIcon.rightAnchor.absolute = part_2_powerIcon.topAnchor.absolute;
		part_2_powerIcon.ResetAndUpdateAnchors();
		UILabel part_2_powerMessage = parts[1].FindChild("Power Message").GetComponent<UILabel>();
		part_2_powerMessage.leftAnchor.absolute = horizontalMargin;
		part_2_powerMessage.rightAnchor.absolute = -part_2_powerMessage.leftAnchor.absolute;
		part_2_powerMessage.ResetAndUpdateAnchors();
		part_2_powerMessage.fontSize = messageFontSize;

		UISprite part_2_soldierIcon = parts[1].FindChild("Soldier Icon").GetComponent<UISprite>();
		// The soldier icon mirrors the power icon vertically by negating and swapping its top and
		// bottom offsets.
		part_2_soldierIcon.topAnchor.absolute = -part_2_powerIcon.bottomAnchor.absolute;
		part_2_soldierIcon.bottomAnchor.absolute = -part_2_powerIcon.topAnchor.absolute;
		part_2_soldierIcon.ResetAndUpdateAnchors();
		UILabel part_2_soldierIconMessage = parts[1].FindChild("Soldier Icon Message").GetComponent<UILabel>();
		part_2_soldierIconMessage.fontSize = messageFontSize;
	}
	
	private void InitializePart_3() {
		parts[2] = transform.FindChild("Part 3");
		// Six spell icons share the width less ten margins: at 1280 wide with 32 margins each is
		// 160, and the row of six plus five gaps is 1120, so the first icon's left offset is -560.
		int spellIconWidth = (width - 10 * horizontalMargin) / 6;
		// The soldier text gets half of what the icon and two margins leave of the content bands,
		// (432 - 155 - 36) / 2 = 120; the spell text gets one and a half bands, 216.
		int soldierPartHeight = (int)((verticalPartHeight * 3 - iconHeight - verticalMargin * 2) / 2f);
		int spellPartHeight = (int)(verticalPartHeight * 3 / 2f);
		UILabel part_3_mixedMessage = parts[2].FindChild("Spells").GetComponent<UILabel>();
		part_3_mixedMessage.topAnchor.absolute = spellPartHeight;
		part_3_mixedMessage.bottomAnchor.absolute = -soldierPartHeight;
		part_3_mixedMessage.leftAnchor.absolute = horizontalMargin;
		part_3_mixedMessage.rightAnchor.absolute = -part_3_mixedMessage.leftAnchor.absolute;
		part_3_mixedMessage.fontSize = messageFontSize;
		part_3_mixedMessage.ResetAndUpdateAnchors();
		int leftMargin = -(int)((spellIconWidth * 6 + horizontalMargin * 5) / 2f);
		UISprite spell_1_iconButton = parts[2].FindChild("Icon 1").GetComponent<UISprite>();
		spell_1_iconButton.topAnchor.absolute = (int)(spellIconWidth / 2f);
		spell_1_iconButton.bottomAnchor.absolute = -spell_1_iconButton.topAnchor.absolute;
		spell_1_iconButton.leftAnchor.absolute = leftMargin;
		spell_1_iconButton.rightAnchor.absolute = spellIconWidth;
		spell_1_iconButton.ResetAndUpdateAnchors();
		for (int i = 2; i <= 6; i++) {
			UISprite spell_i_iconButton = parts[2].FindChild("Icon " + i).GetComponent<UISprite>();
			spell_i_iconButton.leftAnchor.absolute = horizontalMargin;
			spell_i_iconButton.rightAnchor.absolute = spellIconWidth;
			spell_i_iconButton.ResetAndUpdateAnchors();
		}
		UILabel part_3_soldierMessage = parts[2].FindChild("Message").GetComponent<UILabel>();
		// This label swaps the Spells label's offset sizes: 120 above and 216 below instead of 216
		// above and 120 below.
		part_3_soldierMessage.topAnchor.absolute = soldierPartHeight;
		part_3_soldierMessage.bottomAnchor.absolute = -spellPartHeight;
		part_3_soldierMessage.ResetAndUpdateAnchors();
		part_3_soldierMessage.fontSize = messageFontSize;
	}
	
	private void InitializePart_4() {
		// Pages 4 to 6 share one layout; each stores its root in parts and passes it to
		// InitializeSpellPart.
		InitializeSpellPart(parts[3] = transform.FindChild("Part 4"));
	}
	
	private void InitializePart_5() {
		InitializeSpellPart(parts[4] = transform.FindChild("Part 5"));
	}
	
	private void InitializePart_6() {
		InitializeSpellPart(parts[5] = transform.FindChild("Part 6"));
	}
	
	private void InitializeSpellPart(Transform parentTransform) {
		UISprite spellIcon = parentTransform.FindChild("Icon 1").GetComponent<UISprite>();
		spellIcon.topAnchor.absolute = iconHeight;
		spellIcon.bottomAnchor.absolute = (int)(verticalMargin / 2f);
		spellIcon.leftAnchor.absolute = horizontalMargin;
		spellIcon.rightAnchor.absolute = iconHeight;
		spellIcon.ResetAndUpdateAnchors();
		UILabel spellMessage = spellIcon.transform.FindChild("Message").GetComponent<UILabel>();
		spellMessage.leftAnchor.absolute = horizontalMargin;
		// The message's right offset is three fifths of the width less five margins, (1280 - 160)
		// * 3 / 5 = 672.
		spellMessage.rightAnchor.absolute = (int)((width - horizontalMargin * 5) * 3f / 5f);
		spellMessage.fontSize = messageFontSize;
		spellMessage.ResetAndUpdateAnchors();
		UISprite spellTimer = spellIcon.transform.FindChild("Duration").GetComponent<UISprite>();
		// The timer reaches a quarter of the icon height above and below, 38 for a 155 icon, and
		// twice that on the right.
		spellTimer.topAnchor.absolute = (int)(iconHeight / 2f / 2f);
		spellTimer.bottomAnchor.absolute = -spellTimer.topAnchor.absolute;
		spellTimer.leftAnchor.absolute = horizontalMargin;
		spellTimer.rightAnchor.absolute = spellTimer.topAnchor.absolute * 2;
		spellTimer.ResetAndUpdateAnchors();
		UILabel spellDurationLabel = spellTimer.transform.FindChild("Label").GetComponent<UILabel>();
		spellDurationLabel.leftAnchor.absolute = -(spellDurationLabel.rightAnchor.absolute = horizontalMargin);
		spellDurationLabel.ResetAndUpdateAnchors();
		spellDurationLabel.fontSize = messageFontSize;
		
		UISprite savageIcon = parentTransform.FindChild("Icon 2").GetComponent<UISprite>();
		// Icon 2 mirrors Icon 1 vertically, and its timer copies the first timer's vertical
		// offsets.
		savageIcon.topAnchor.absolute = -spellIcon.bottomAnchor.absolute;
		savageIcon.bottomAnchor.absolute = -iconHeight;
		savageIcon.ResetAndUpdateAnchors();
		savageIcon.transform.FindChild("Message").GetComponent<UILabel>().fontSize = messageFontSize;
		UISprite savageTimer = savageIcon.transform.FindChild("Duration").GetComponent<UISprite>();
		savageTimer.topAnchor.absolute = spellTimer.topAnchor.absolute;
		savageTimer.bottomAnchor.absolute = -savageTimer.topAnchor.absolute;
		savageTimer.ResetAndUpdateAnchors();
		savageTimer.transform.FindChild("Label").GetComponent<UILabel>().fontSize = messageFontSize;
	}
	
	private void InitializePart_7() {
		parts[6] = transform.FindChild("Part 7");
		UISprite gold = parts[6].transform.FindChild("Gold").GetComponent<UISprite>();
		gold.topAnchor.absolute = iconHeight / 2;
		gold.bottomAnchor.absolute = -gold.topAnchor.absolute;
		gold.leftAnchor.absolute = horizontalMargin;
		gold.rightAnchor.absolute = iconHeight;
		gold.ResetAndUpdateAnchors();
		UILabel goldLabel = gold.transform.FindChild("Message").GetComponent<UILabel>();
		goldLabel.leftAnchor.absolute = horizontalMargin;
		goldLabel.rightAnchor.absolute = -goldLabel.leftAnchor.absolute;
		goldLabel.ResetAndUpdateAnchors();
		goldLabel.fontSize = messageFontSize;
	}
	
	private void InitializePart_8() {
		parts[7] = transform.FindChild("Part 8");
		float contentHeight = verticalPartHeight * 3;
		// Content is split into fifths, 86 for a 432 content height; Remember gets offsets of 215
		// and -86, and Happy Conquering the swapped 86 and -215.
		int rememberMessageBlockHeight = (int)(contentHeight / 5f);
		UILabel remember = parts[7].FindChild("Remember").GetComponent<UILabel>();
		remember.topAnchor.absolute = (int)(rememberMessageBlockHeight * 2.5f);
		remember.bottomAnchor.absolute = -rememberMessageBlockHeight;
		remember.leftAnchor.absolute = horizontalMargin;
		remember.rightAnchor.absolute = -remember.leftAnchor.absolute;
		remember.fontSize = messageFontSize;
		remember.ResetAndUpdateAnchors();
		UILabel probabilityMessage = parts[7].FindChild("Message").GetComponent<UILabel>();
		probabilityMessage.topAnchor.absolute = -verticalMargin;
		probabilityMessage.bottomAnchor.absolute = -probabilityMessage.topAnchor.absolute;
		probabilityMessage.fontSize = messageFontSize;
		probabilityMessage.ResetAndUpdateAnchors();
		UILabel happy = parts[7].FindChild("Happy Conquering").GetComponent<UILabel>();
		happy.topAnchor.absolute = rememberMessageBlockHeight;
		happy.bottomAnchor.absolute = -remember.topAnchor.absolute;
		happy.fontSize = messageFontSize;
		happy.ResetAndUpdateAnchors();
	}
	
	private int CurrentPart {
		get {
			return currentPart;
		} set {
			SoundManager.PlayTutorialBrowse();
			// Clamping keeps the page within 1 to 8, so Next on page 8 computes 9 and stays on 8;
			// the browse sound plays either way.
			currentPart = Mathf.Min(parts.Length, Mathf.Max(1, value));
			indexLabel.text = currentPart + "/" + parts.Length;
			
			// Only pages whose state must change are toggled: the selected page is turned on if
			// off, every other page turned off if on.
			int i = -1;
			int selectedPart = currentPart - 1;
			while (++i < parts.Length) {
				if (i == selectedPart && !parts[i].gameObject.activeSelf) {
					parts[i].gameObject.SetActive(true);
				} else if (i != selectedPart && parts[i].gameObject.activeSelf) {
					parts[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void GUIE_Close() {
		SoundManager.PlayButtonClickSound();
		battleGUIView.EndTutorial();
		gameObject.SetActive(false);
	}
	
	public void GUIE_ShowPrevious() {
		CurrentPart--;
	}
	
	public void GUIE_ShowNext() {
		CurrentPart++;
	}
}
