/*
 * Builds the game objects that scenes are made of. Make creates a named object, optionally under a
 * parent and inactive. Add and Label put one component on such a new object. Button adds an Image
 * and a Button whose click passes back the button's own object. CommonUI and Window assemble the
 * page header, footer and popup window and fill their scripts' public fields with the children
 * they create; those names are the paths Host.Find resolves, such as "footer/3".
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pieces the scene builders make objects from, and the shared header/footer and popup window
/// that every page's scene holds.
/// </summary>
public static class Parts
{
	public static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Parenting before SetActive means a child made active under an inactive parent is still
		// inactive in the hierarchy, and Host.Clickable checks exactly that.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A button wired to the callback it stands for, as a scene's persistent listener.</summary>
	public static GameObject Button(string name, GameObject parent, Action<GameObject> onClick, string label = null)
	{
		GameObject go = Make(name, parent);
		// Host.Clickable treats a button whose Image is disabled as hidden, so turning this Image
		// off is enough to make the button unclickable.
		go.AddComponent<Image>();
		// The listener captures go, so a handler shared by several buttons, like
		// btnFooterCallback, gets the object that was clicked and can tell the buttons apart.
		go.AddComponent<Button>().onClick.AddListener(() => onClick(go));
		// An empty label still makes the "Text" child; only null skips it, and StoryScene's choice
		// buttons depend on that child existing.
		if (label != null) Label("Text", go, label);
		return go;
	}

	public static Sprite[] Sprites(int count)
	{
		// These sprites have no texture and an empty rect; what the scripts receive is an array of
		// the requested length.
		return Enumerable.Range(0, count).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
	}

	public static Texture[] Textures(int count)
	{
		return Enumerable.Range(0, count).Select(i => (Texture)new Texture2D(1, 1, TextureFormat.RGBA32, false)).ToArray();
	}

	/// <summary>How many outfits the data holds: the size of the scenes' outfit texture arrays.</summary>
	public static int Costumes()
	{
		// With cId 1 the sheet "costume_1" is looked up and its row count returned; if no sheet
		// has that name, Find yields null and reading list throws.
		return Resources.Load<costume_class>("ExcelData/costume").sheets.Find(s => s.name == "costume_" + Singleton.cId).list.Count;
	}

	/// <summary>The shared header ("header") and footer ("footer/1" … "footer/5") of a page.</summary>
	public static CommonUIObject CommonUI(string id, int mode, bool footer = true)
	{
		// The header and footer are separate root objects, so their paths start with "header" and
		// "footer" rather than with the scene's name.
		GameObject header = Make("header");
		CommonUIObject ui = header.AddComponent<CommonUIObject>();
		ui.footerIdString = id;
		ui.footerModeNum = mode;
		ui.footerEnabledBool = footer;
		ui.headerObject = header;
		ui.expLabel = Label("hearts", header);
		ui.expSecLabel = Label("perSecond", header);
		ui.titleObject = Make("title", header);
		ui.titleBackgroundSprite = Add<Image>("background", ui.titleObject);
		ui.titleLabel = Label("label", ui.titleObject);
		ui.percentLabel = Label("percent", header);
		ui.btnPrevObject = Button("btnPrev", header, go => ui.btnPrevCallback());
		ui.btnPrevImage = ui.btnPrevObject.GetComponent<Image>();
		ui.attentionImage = Make("attention", header);
		Label("Text", ui.attentionImage, "TIRED");
		ui.footerObject = Make("footer");
		// Range(1, 5) gives the names "1" to "5", and each button calls the same footer handler
		// with its own object.
		ui.btnFooterObjectArray = Enumerable.Range(1, 5).Select(i => Button("" + i, ui.footerObject, ui.btnFooterCallback)).ToArray();
		return ui;
	}

	/// <summary>The shared popup window ("commonWindow" with btnYes, btnNo and btnOk).</summary>
	public static CommonWindowObject Window()
	{
		// btnYes, btnNo and btnOk sit directly under this root, not under "window", so their paths
		// are "commonWindow/btnYes" and so on.
		GameObject root = Make("commonWindow");
		CommonWindowObject w = root.AddComponent<CommonWindowObject>();
		w.windowSetObject = Make("window", root);
		w.textPanel = Make("textPanel", w.windowSetObject);
		w.infoText = Label("info", w.textPanel);
		w.howtoPanel = Make("howtoPanel", w.windowSetObject);
		w.howtoPhotoImage = Add<Image>("photo", w.howtoPanel);
		w.howtoInfoText = Label("info", w.howtoPanel);
		w.buyPanel = Make("buyPanel", w.windowSetObject);
		w.photoImage = Add<Image>("photo", w.buyPanel);
		w.titleText = Label("title", w.buyPanel);
		w.nameText = Label("name", w.buyPanel);
		w.infoBuyText = Label("info", w.buyPanel);
		w.icon1Image = Add<Image>("icon1", w.buyPanel);
		w.sub1Text = Label("sub1", w.buyPanel);
		w.icon2Image = Add<Image>("icon2", w.buyPanel);
		w.sub2Text = Label("sub2", w.buyPanel);
		w.icon3Image = Add<Image>("icon3", w.buyPanel);
		w.sub3Text = Label("sub3", w.buyPanel);
		w.levelObject = Make("level", w.buyPanel);
		w.levelText = Label("Text", w.levelObject);
		w.levelImage = Add<Image>("image", w.levelObject);
		w.particleBuy = Add<ParticleSystem>("particle", root);
		w.btnYes = Button("btnYes", root, go => w.btnYesCallback(), "YES");
		w.btnNo = Button("btnNo", root, go => w.btnNoCallback(), "NO");
		w.btnOk = Button("btnOk", root, go => w.btnOkCallback(), "OK");
		w.iconSprite = Sprites(4);
		w.levelSprite = Sprites(3);
		w.thumbnailDefaultSprite = Sprites(1)[0];
		w.thumbnailCureSprite = Sprites(1)[0];
		w.thumbnailStageSprite = Sprites(12);
		w.thumbnailMedalSprite = Sprites(3);
		w.thumbnailCharacterSprite = Sprites(5);
		w.thumbnailHowtoSprite = Sprites(5);
		return w;
	}
}
