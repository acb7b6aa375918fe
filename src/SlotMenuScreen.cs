/*
 * Shows a menu panel above a row of nine numbered slots, and the selected slot decides which
 * title, text and pictures fill the panel. Initialize works out the layout and fills the title and
 * description lists. ProcessInput moves SelectedSlot by mouse or by buttons and records hover
 * flags in SlotSelected and HitFlag. HandlePhase(5) reads that state to draw the backdrop, the
 * panel and the slot row, and Activate calls it while SurfaceActive is 0. CursorX, CursorY and
 * LoopIndex are scratch fields reused by both input and drawing, so each pass sets them again
 * before use.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

public sealed class SlotMenuScreen : GameObject
{
	public string TitleText = null;
	public string BodyText = null;
	public string UpButton = null;
	public string DownButton = null;
	public string FooterHint = null;
	public Color PanelColor;
	/// <summary>
	/// HitFlag is 0 or 1 and picks the arrow colour from ArrowColors. SelectedSlot stays within 0
	/// to SlotCount - 1 through the wrap checks in ProcessInput.
	/// </summary>
	public double PanelX, PanelY, PanelWidth, PanelHeight, HitFlag, SlotCount, SlotGap, AreaWidth, SlotHeight, SlotOriginX, SlotOriginY, SlotWidth, SlotAreaHeight, LoopIndex, SelectedSlot, CursorX, CursorY, BaseX, BaseY, LabelScale, ZoomFactor;
	/// <summary>
	/// SlotSelected holds a 0/1 hover flag per slot. SlotScales holds a per-slot value that is
	/// passed to the drawing calls in the argument position where the arrows get 90 and the tilted
	/// picture gets 10.
	/// </summary>
	public SampleBuffer SlotSelected = new SampleBuffer(16);
	public SampleBuffer SlotScales = new SampleBuffer(16);
	/// <summary>
	/// Only indexes 0 to 8 are written, out of the 64 the list is created with.
	/// </summary>
	public StringList SlotTitles = new StringList(64);
	public StringList SlotDescriptions = new StringList(64);
	
	public override void Initialize()
	{
		PanelColor = GameObject.MakeColor(0, 32, 0);
		PanelX = GameState.SafeLeft + 32;
		PanelY = GameState.SafeTop + 24;
		PanelWidth = 1280;
		PanelHeight = 768;
		HitFlag = 0;
		SlotCount = 9;
		SlotGap = 32;
		AreaWidth = PanelWidth;
		SlotHeight = 64;
		SlotOriginX = PanelX;
		// Places the slot row below the panel: PanelY + 768 + 32.
		SlotOriginY = PanelY + PanelHeight + 24 + 8;
		// Fits nine slots and eight gaps into the panel width. For example, (1280 - 8 * 32) / 9 =
		// 1024 / 9 ≈ 113.78 pixels per slot.
		SlotWidth = (AreaWidth - ((SlotCount - 1) * SlotGap)) / SlotCount;
		SlotAreaHeight = SlotHeight;
		for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
		{
			SlotSelected.SetValue(LoopIndex, 0);
			// Each slot gets its own value once, at initialization, and it stays fixed while the
			// screen is shown.
			SlotScales.SetValue(LoopIndex, -10 + GameObject.RandomRange(20));
		}
		SelectedSlot = 0;
		// Fills every slot with its index as title and a shared description, and the assignments
		// below then replace each of indexes 0 to 8.
		for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
		{
			SlotTitles.SetItem(LoopIndex, GameObject.ToText(LoopIndex));
			SlotDescriptions.SetItem(LoopIndex, StringResolver.LookupString(-1904393470));
		}
		// If neither flag is 1, FooterHint stays null.
		if (GameState.IsDesktop == 1)
		{
			FooterHint = StringResolver.LookupString(-1904393457);
		}
		else if (GameState.IsDirty == 1)
		{
			FooterHint = StringResolver.LookupString(-1904393354);
		}
		// These texts take the place of the slot's own title and description whenever IsRunning is
		// 1 and SelectedSlot is above 3.
		TitleText = GameState.TrialTitle;
		BodyText = GameState.TrialBody;
		SlotTitles.SetItem(0, StringResolver.LookupString(-1904393375));
		SlotDescriptions.SetItem(0, StringResolver.LookupString(-1904393379));
		SlotTitles.SetItem(1, StringResolver.LookupString(-1904378483));
		SlotDescriptions.SetItem(1, StringResolver.LookupString(-1904378385));
		SlotTitles.SetItem(2, StringResolver.LookupString(-1904378120));
		SlotDescriptions.SetItem(2, StringResolver.LookupString(-1904378130));
		SlotTitles.SetItem(3, StringResolver.LookupString(-1904379821));
		SlotDescriptions.SetItem(3, StringResolver.LookupString(-1904379839));
		SlotTitles.SetItem(4, StringResolver.LookupString(-1904391916));
		SlotDescriptions.SetItem(4, StringResolver.LookupString(-1904379447) + StringResolver.LookupString(-1904386660) + StringResolver.LookupString(-1904378969));
		SlotTitles.SetItem(5, StringResolver.LookupString(-1904380725));
		SlotDescriptions.SetItem(5, StringResolver.LookupString(-1904380610));
		SlotTitles.SetItem(6, StringResolver.LookupString(-1904380105));
		SlotDescriptions.SetItem(6, StringResolver.LookupString(-1904380135));
		SlotTitles.SetItem(7, StringResolver.LookupString(-1904391936));
		SlotDescriptions.SetItem(7, string.Empty);
		// These assignments replace the index 7 title and description set just above.
		SlotTitles.SetItem(7, StringResolver.LookupString(-1904381878));
		SlotDescriptions.SetItem(7, StringResolver.LookupString(-1904381783));
		SlotTitles.SetItem(8, StringResolver.LookupString(-1904381384));
		SlotDescriptions.SetItem(8, StringResolver.LookupString(-1904381396));
	}
	
	public override void ProcessInput()
	{
		// Input is handled only when both the target and the current screen match, whereas
		// HandlePhase draws when either one matches.
		if (GameState.TargetScreen == StringResolver.LookupString(-1904386781) && GameState.CurrentScreen == StringResolver.LookupString(-1904386781))
		{
			if (GameState.MouseMode == 1)
			{
				// HitFlag is cleared each frame and set to 1 while the mouse is in the band above
				// SafeTop spanning CentreX ± ArrowReachX, ViewMarginY tall.
				HitFlag = 0;
				if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, GameState.CentreX - GameState.ArrowReachX, GameState.SafeTop - GameState.ViewMarginY, GameState.CentreX + GameState.ArrowReachX, GameState.SafeTop) == true)
				{
					HitFlag = 1;
					if (GameObject.MousePressed(GameObject.MouseLeft, 1) == true)
					{
						// Clicking the arrow band queues a column move of -1 on the navigator and
						// returns, so slot clicks in the same frame are ignored.
						GameObject.Navigator.BufferedColDelta = -1;
						HitFlag = 0;
						return;
					}
				}
				// Slot boxes are SlotWidth by SlotAreaHeight and step by SlotWidth + SlotGap. For
				// example, slot 2 starts at X + SlotOriginX + 2 * 145.78 ≈ +291.56.
				CursorX = X + SlotOriginX;
				CursorY = Y + SlotOriginY;
				for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
				{
					SlotSelected.SetValue(LoopIndex, 0);
				}
				for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
				{
					if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, CursorX, CursorY, CursorX + SlotWidth, CursorY + SlotAreaHeight) == true)
					{
						SlotSelected.SetValue(LoopIndex, 1);
					}
					CursorX += SlotWidth + SlotGap;
				}
				// The gap is positive, so the boxes never overlap and at most one slot matches the
				// click, even though the loop does not break.
				if (GameObject.MousePressed(GameObject.MouseLeft, 1) == true)
				{
					CursorX = X + SlotOriginX;
					for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
					{
						if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, CursorX, CursorY, CursorX + SlotWidth, CursorY + SlotAreaHeight) == true)
						{
							SelectedSlot = LoopIndex;
							GameObject.PlaySound(StringResolver.LookupString(-1904388753));
						}
						CursorX += SlotWidth + SlotGap;
					}
					// The confirm path plays a sound only when IsRunning is 1, but it calls
					// CheckTrialPurchase either way.
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386078))
					{
						if (GameState.IsRunning == 1)
						{
							GameObject.PlaySound(StringResolver.LookupString(-1904388867));
						}
						CheckTrialPurchase();
						return;
					}
				}
			}
			else
			{
				UpButton = StringResolver.LookupString(-1904387968);
				DownButton = StringResolver.LookupString(-1904387850);
				if (GameObject.CheckButton(0, UpButton, 1) == true)
				{
					GameObject.PlaySound(StringResolver.LookupString(-1904388753));
					// Up wraps from slot 0 to slot 8, and down wraps from slot 8 back to 0.
					SelectedSlot--;
					if (SelectedSlot < 0)
					{
						SelectedSlot = SlotCount - 1;
					}
				}
				if (GameObject.CheckButton(0, DownButton, 1) == true)
				{
					GameObject.PlaySound(StringResolver.LookupString(-1904388753));
					SelectedSlot++;
					if (SelectedSlot > SlotCount - 1)
					{
						SelectedSlot = 0;
					}
				}
				// The confirm button follows the same path as a mouse click on the hovered confirm
				// button.
				if (GameObject.CheckButton(0, StringResolver.LookupString(-1904386078), 1) == true)
				{
					if (GameState.IsRunning == 1)
					{
						GameObject.PlaySound(StringResolver.LookupString(-1904388867));
					}
					CheckTrialPurchase();
				}
			}
		}
	}
	
	public override void HandlePhase(double phase)
	{
		// Only phase 5 draws, and any other phase value does nothing.
		if (phase == 5)
		{
			BaseX = X;
			BaseY = Y;
			if (GameState.TargetScreen == StringResolver.LookupString(-1904386781) || GameState.CurrentScreen == StringResolver.LookupString(-1904386781))
			{
				GameState.StripColors.SetColor(2, GameObject.MakeColor(48, 144, 80));
				GameState.BackdropColors.SetColor(0, GameObject.MakeColor(96, 64, 32));
				GameState.BackdropColors.SetColor(1, GameObject.MakeColor(128, 96, 64));
				GameState.BackdropColors.SetColor(2, GameObject.MakeColor(160, 128, 96));
				GameObject.DrawSpriteExt(GameObject.PixelSprite, 0, BaseX, BaseY, GameState.FrameWidth, GameState.FrameHeight, 0, GameState.BackdropColors.GetColor(2), 1);
				GameObject.DrawSpriteExt(GameObject.FrameBackSprite, 0, BaseX + GameState.SafeLeft, BaseY + GameState.SafeTop, 1, 1, 0, GameState.BackdropColors.GetColor(1), 1);
				GameObject.DrawSpriteExt(GameObject.FrameFrontSprite, 0, BaseX + GameState.SafeLeft, BaseY + GameState.SafeTop, 1, 1, 0, GameState.BackdropColors.GetColor(0), 1);
				// Repeats the strip every 128 pixels across the full width given by FrameWidth.
				for (LoopIndex = 0; LoopIndex < GameState.FrameWidth; LoopIndex += 128)
				{
					GameObject.DrawSpriteExt(GameObject.TopStripSprite, 0, BaseX + LoopIndex, BaseY, 1, 1, 0, GameState.StripColors.GetColor(2), 1);
				}
				if (GameState.MouseMode == 1)
				{
					// Starts the arrows (ArrowCount - 1) / 2 spacings left of CentreX, though the
					// loop always draws 8 arrows, all in the colour HitFlag picks.
					CursorX = GameState.CentreX - ((GameState.ArrowCount - 1) / 2 * GameState.ArrowSpacingX);
					CursorY = GameState.SafeTop - (GameState.ViewMarginY / 2);
					for (LoopIndex = 0; LoopIndex < 8; LoopIndex++)
					{
						GameObject.DrawSpriteExt(GameObject.ArrowSprite, 0, BaseX + CursorX, BaseY + CursorY, 1, 1, 90, GameState.ArrowColors.GetColor(HitFlag), 1);
						CursorX += GameState.ArrowSpacingX;
					}
				}
				CursorX = BaseX + PanelX;
				CursorY = BaseY + PanelY;
				// The body is inset 16 pixels from the top and bottom, and two 32-pixel rounded
				// caps overlap it by 16. For example, with height 768 the body spans +16 to +752
				// and the caps span 0 to 32 and 736 to 768.
				GameObject.DrawSpriteExt(GameObject.PixelSprite, 0, CursorX, CursorY + 16, PanelWidth, PanelHeight - 32, 0, PanelColor, 1);
				GameObject.SetDrawColor(PanelColor);
				GameObject.DrawRoundRectangle(CursorX, CursorY, CursorX + PanelWidth, CursorY + 32);
				GameObject.DrawRoundRectangle(CursorX, CursorY + PanelHeight - 32, CursorX + PanelWidth, CursorY + PanelHeight);
				// The side prompts appear only in button mode (MouseMode 0).
				if (GameState.MouseMode == 0)
				{
					GameObject.DrawPrompt(CursorX + 16, CursorY + 16, StringResolver.LookupString(-1904389073), string.Empty, 32, 0);
					GameObject.DrawPrompt(CursorX + PanelWidth - 16, CursorY + 16, StringResolver.LookupString(-1904389098), string.Empty, 32, 2);
				}
				GameObject.DrawBadge(BaseX + GameState.SafeRight - 32, BaseY + GameState.SafeTop + 32, 1, StringResolver.LookupString(-1904390838));
				GameObject.DrawSpriteExt(GameObject.CornerSprite, 0, BaseX + GameState.SafeLeft + 1500, BaseY + GameState.SafeTop + 840, -1, 1, 0, GameObject.WhiteColor, 1);
				GameObject.DrawSpriteExt(GameObject.TiltedPictureSprite, 0, BaseX + GameState.SafeLeft + 1476, BaseY + GameState.SafeTop + 192, 1, 1, 10, GameObject.MakeColor(255, 224, 192), 1);
				GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.WhiteColor, 1, 0);
				// Slots 2 and 3 always use a title sprite, and slot 4 uses one only when IsRunning
				// is 0. For example, IsRunning 1 with slot 4 falls through to TitleText, but slot
				// 3 still shows its sprite because that check comes first.
				if (SelectedSlot == 2)
				{
					GameObject.DrawSprite(GameObject.Slot2TitleSprite, 0, CursorX, CursorY);
				}
				else if (SelectedSlot == 3)
				{
					GameObject.DrawSprite(GameObject.Slot3TitleSprite, 0, CursorX, CursorY);
				}
				else if (SelectedSlot == 4 && GameState.IsRunning == 0)
				{
					GameObject.DrawSprite(GameObject.Slot4TitleSprite, 0, CursorX, CursorY);
				}
				else if (GameState.IsRunning == 1 && SelectedSlot > 3)
				{
					GameObject.DrawTextSized(CursorX + 16 + (PanelWidth / 2), CursorY + 16 - 16, TitleText, 48);
				}
				else
				{
					GameObject.DrawTextSized(CursorX + 16 + (PanelWidth / 2), CursorY + 16 - 16, SlotTitles.GetItem(SelectedSlot), 48);
				}
				GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.WhiteColor, 0, 0);
				if (GameState.IsRunning == 1 && SelectedSlot > 3)
				{
					// The wrap width is PanelWidth - 32 = 1248, matching the 16-pixel left inset
					// on both sides.
					GameObject.DrawTextWrapped(CursorX + 16, CursorY + 16 + 64, BodyText, 32, (PanelWidth) - 32);
				}
				else
				{
					GameObject.DrawTextWrapped(CursorX + 16, CursorY + 16 + 64, SlotDescriptions.GetItem(SelectedSlot), 32, (PanelWidth) - 32);
				}
				// Slots 1 to 3 show pictures whatever IsRunning is, slots 5 to 7 only when
				// IsRunning is 0, and slots 0, 4 and 8 have none.
				if (SelectedSlot == 1)
				{
					GameObject.DrawSprite(GameObject.Slot1PictureSprite, 0, CursorX + 16, CursorY + 188 - 3 - 7);
				}
				else if (SelectedSlot == 2)
				{
					GameObject.DrawSprite(GameObject.Slot2PictureSpriteA, 0, CursorX + (PanelWidth * 0.5) - 360, CursorY + 587.5 - 3);
					GameObject.DrawSprite(GameObject.Slot2PictureSpriteB, 0, CursorX + (PanelWidth * 0.5), CursorY + 587.5 - 3);
					GameObject.DrawSprite(GameObject.Slot2PictureSpriteC, 0, CursorX + 16, CursorY + 517 - 3);
				}
				else if (SelectedSlot == 3)
				{
					GameObject.DrawSprite(GameObject.Slot3PictureSpriteA, 0, CursorX + (PanelWidth * 0.25), CursorY + 587.5 - 3);
					GameObject.DrawSprite(GameObject.Slot3PictureSpriteB, 0, CursorX + (PanelWidth * 0.5), CursorY + 587.5 - 3);
					GameObject.DrawSprite(GameObject.Slot3PictureSpriteC, 0, CursorX + (PanelWidth * 0.75), CursorY + 587.5 - 3);
					GameObject.DrawSprite(GameObject.Slot3PictureSpriteD, 0, CursorX + 16, CursorY + 470 - 3);
				}
				else if (SelectedSlot == 5 && GameState.IsRunning == 0)
				{
					GameObject.DrawSprite(GameObject.Slot5PictureSprite, 0, CursorX + 16, CursorY + 74 + 240);
				}
				else if (SelectedSlot == 6 && GameState.IsRunning == 0)
				{
					GameObject.DrawSprite(GameObject.Slot6PictureSpriteA, 0, CursorX + 16, CursorY + 74 + 120);
					GameObject.DrawSprite(GameObject.Slot6PictureSpriteB, 0, CursorX + 16, CursorY + 74 + 360 + 6);
				}
				else if (SelectedSlot == 7 && GameState.IsRunning == 0)
				{
					GameObject.DrawSprite(GameObject.Slot7PictureSprite, 0, CursorX + 16, CursorY + 74 + 96);
				}
				if (GameState.IsRunning == 1 && SelectedSlot > 3)
				{
					// In button mode the highlight is white only while this prompt draws, then it
					// is set back to black.
					if (GameState.MouseMode == 0)
					{
						GameState.HighlightColor = GameObject.WhiteColor;
					}
					GameObject.DrawPrompt(CursorX + (PanelWidth / 2), CursorY + 74 + 132, StringResolver.LookupString(-1904386078), StringResolver.LookupString(-1904390729), 32, 1);
					if (GameState.MouseMode == 0)
					{
						GameState.HighlightColor = GameObject.BlackColor;
					}
				}
				CursorX = BaseX + SlotOriginX;
				CursorY = BaseY + SlotOriginY;
				GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1, 1);
				LabelScale = 0.6464646464646465;
				// Sizes are divided by ZoomFactor, so a smaller factor draws larger. For example,
				// a hovered slot is 113.78 / 1.75 ≈ 65.0 wide, and other slots are 113.78 / 2 ≈
				// 56.9.
				ZoomFactor = 2;
				for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
				{
					if (SlotSelected.GetValue(LoopIndex) == 1)
					{
						ZoomFactor = 1.75;
					}
					else
					{
						ZoomFactor = 2;
					}
					GameObject.DrawSpriteExt(GameObject.SlotSprite, 0, CursorX + (SlotWidth / 2), CursorY + (SlotAreaHeight / 2), SlotWidth / ZoomFactor, SlotAreaHeight / ZoomFactor, SlotScales.GetValue(LoopIndex), GameObject.WhiteColor, 1);
					// Labels read LoopIndex + 1, giving 1 to 9, while the default SlotTitles are
					// 0-based.
					GameObject.DrawTextExtTransformed(CursorX + (SlotWidth / 2), CursorY + (SlotAreaHeight / 2), GameObject.ToText(LoopIndex + 1), -1, 999, LabelScale / ZoomFactor, LabelScale / ZoomFactor, SlotScales.GetValue(LoopIndex));
					CursorX += SlotWidth + SlotGap;
				}
				// Draws the selected slot again on top, at factor 1.5 (≈ 75.9 wide).
				ZoomFactor = 1.5;
				CursorX = BaseX + SlotOriginX;
				for (LoopIndex = 0; LoopIndex < SlotCount; LoopIndex++)
				{
					if (SelectedSlot == LoopIndex)
					{
						// After the break, CursorX is at the selected slot's left edge and
						// LoopIndex equals SelectedSlot, so the label below reads SelectedSlot +
						// 1.
						break;
					}
					CursorX += SlotWidth + SlotGap;
				}
				GameObject.DrawSpriteExt(GameObject.SlotSprite, 0, CursorX + (SlotWidth / 2), CursorY + (SlotAreaHeight / 2), SlotWidth / ZoomFactor, SlotAreaHeight / ZoomFactor, SlotScales.GetValue(SelectedSlot), GameObject.WhiteColor, 1);
				GameObject.DrawTextExtTransformed(CursorX + (SlotWidth / 2), CursorY + (SlotAreaHeight / 2), GameObject.ToText(LoopIndex + 1), -1, 999, LabelScale / ZoomFactor, LabelScale / ZoomFactor, SlotScales.GetValue(SelectedSlot));
				// Restores the white text style with the 0, 0 arguments used before the
				// description.
				GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.WhiteColor, 0, 0);
			}
		}
	}
	
	public override void Activate()
	{
		// Drawing is driven from here only while SurfaceActive is 0.
		if (GameState.SurfaceActive == 0)
		{
			HandlePhase(5);
		}
	}
	
	public override void ResetState()
	{
		// Restores the inherited fields to fixed start values. It also sets ObjectId to 52 and Tag
		// to a looked-up string.
		SpriteIndex = -1;
		Depth = 0;
		ImageScale = 1;
		Layer = 0;
		Progress = 0;
		MaskIndex = -1;
		ParentIndex = -1;
		ObjectId = 52;
		Tag = StringResolver.LookupString(-1904388617);
	}
}
