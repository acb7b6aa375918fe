using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Input (mouse, keyboard, pads and named buttons, read once a step) and sound.
/// </summary>
public partial class GameObject
{
	public static double MouseX;
	public static double MouseY;
	public static int MouseLeft = 1;
	public static int BackspaceKey = (int)Keys.Back;
	public static Func<MouseState> MouseSource = Mouse.GetState;
	public static Func<KeyboardState> KeyboardSource = Keyboard.GetState;
	public static MouseState MouseNow;
	public static MouseState MouseBefore;
	public static KeyboardState KeysNow;
	public static KeyboardState KeysBefore;
	public static GamePadState[] PadsNow = new GamePadState[4];
	public static GamePadState[] PadsBefore = new GamePadState[4];
	private static bool ClickConsumed;
	private static HashSet<double> KeysConsumed = new HashSet<double>();

	/// <summary>
	/// The pointer is read in room coordinates: the window shows the whole scene target.
	/// </summary>
	public static void PollInput()
	{
		MouseBefore = MouseNow;
		MouseNow = MouseSource();
		KeysBefore = KeysNow;
		KeysNow = KeyboardSource();
		for (int player = 0; player < 4; player++)
		{
			PadsBefore[player] = PadsNow[player];
			PadsNow[player] = GamePad.GetState(player);
		}
		ClickConsumed = false;
		KeysConsumed.Clear();
		MouseX = MouseNow.X * GameApp.SceneTarget.Width / (double)Device.PresentationParameters.BackBufferWidth;
		MouseY = MouseNow.Y * GameApp.SceneTarget.Height / (double)Device.PresentationParameters.BackBufferHeight;
	}

	public static DrawFlags PointInRectangle(double x, double y, double left, double top, double right, double bottom)
	{
		return x >= left && x <= right && y >= top && y <= bottom;
	}

	public static DrawFlags MouseDown(int button)
	{
		return MouseNow.LeftButton == ButtonState.Pressed;
	}

	/// <summary>
	/// True on the step the button went down; with consume 1 the press is used up, so later
	/// handlers in the same step don't see it.
	/// </summary>
	public static DrawFlags MousePressed(int button, double consume)
	{
		bool pressed = ClickConsumed == false && MouseNow.LeftButton == ButtonState.Pressed && MouseBefore.LeftButton == ButtonState.Released;
		if (pressed == true && consume == 1)
		{
			ClickConsumed = true;
		}
		return pressed;
	}

	public static DrawFlags IsKeyPressed(double key)
	{
		return KeysConsumed.Contains(key) == false && KeysNow.IsKeyDown((Keys)(int)key) && KeysBefore.IsKeyUp((Keys)(int)key);
	}

	public static void ClearKey(double key)
	{
		KeysConsumed.Add(key);
	}

	/// <summary>
	/// A named button, resolved through XNA's key and pad button names: pressed this step (mode
	/// 1) or held, on the keyboard or on that player's pad. Other names are never down.
	/// </summary>
	public static DrawFlags CheckButton(double player, string name, double mode)
	{
		Keys key;
		Buttons button;
		bool down = false;
		if (Enum.TryParse(name, out key) == true)
		{
			down = mode == 1 ? IsKeyPressed((int)key) : KeysNow.IsKeyDown(key);
		}
		if (Enum.TryParse(name, out button) == true)
		{
			down = down || PadsNow[(int)player].IsButtonDown(button) && (mode != 1 || PadsBefore[(int)player].IsButtonUp(button));
		}
		return down;
	}

	public static Dictionary<string, string> SoundPaths = new Dictionary<string, string>();
	public static Dictionary<string, SoundEffect> Sounds = new Dictionary<string, SoundEffect>();
	private static Dictionary<string, SoundEffectInstance> Playing = new Dictionary<string, SoundEffectInstance>();
	private static SoundEffect Silence;
	private static bool NoAudio;

	/// <summary>
	/// Registers a clip under a name; the clip is read from path when its group is loaded.
	/// </summary>
	public static void RegisterResource(string group, CellValue path, string name, CellValue kind)
	{
		SoundPaths[name] = path;
	}

	public static void PreloadGroup(string group)
	{
		foreach (string name in SoundPaths.Keys)
		{
			Clip(name);
		}
	}

	/// <summary>
	/// The path registered under a name; a name not registered is its own path.
	/// </summary>
	public static string SoundPath(string name)
	{
		string path;
		return SoundPaths.TryGetValue(name, out path) == true ? path : name;
	}

	/// <summary>
	/// The clip of a name's path. Where no audio file exists the clip is a silent placeholder;
	/// without an audio device there is none.
	/// </summary>
	public static SoundEffect Clip(string name)
	{
		string path = SoundPath(name);
		if (Sounds.ContainsKey(path) == false && NoAudio == false)
		{
			try
			{
				Sounds[path] = File.Exists(DataPath(path)) ? SoundEffect.FromFile(DataPath(path)) : Silence ?? (Silence = new SoundEffect(new byte[4410], 22050, AudioChannels.Mono));
			}
			catch (Exception)
			{
				NoAudio = true;
			}
		}
		return NoAudio == true ? null : Sounds[path];
	}

	public static void PlaySound(string name)
	{
		SoundEffect clip = Clip(name);
		if (clip != null)
		{
			StopSound(name);
			Playing[name] = clip.CreateInstance();
			Playing[name].Play();
		}
	}

	public static void PlayVoice(string group, CellValue name)
	{
		PlaySound(name);
	}

	/// <summary>
	/// Stops the clip playing under that name.
	/// </summary>
	public static void StopSound(string name)
	{
		SoundEffectInstance instance;
		if (Playing.TryGetValue(name, out instance) == true)
		{
			instance.Dispose();
			Playing.Remove(name);
		}
	}
}
