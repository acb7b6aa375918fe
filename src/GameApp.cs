/*
 * Hosts the game loop and the save storage. The constructor sets a 1280x720 back buffer and the
 * content root, Initialize registers a shared save device and gamer services, and LoadContent
 * creates the sprite batch and a 1920x1080 scene target before starting GameObject. Each frame,
 * Update refreshes the trial and focus flags in GameState and then steps GameObject. Draw then
 * renders the room into the scene target and scales it onto the screen. SaveData and LoadData both
 * go through SaveDevice and report their outcome in GameState.SaveStatus, and loaded bytes collect
 * in SaveBytes.
 */
using System.IO;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using EasyStorage;

public sealed class GameApp : Game
{
	public static GraphicsDeviceManager GraphicsManager;
	public static SpriteBatch Batch;
	public static ContentManager ContentStore;
	public static RenderTarget2D SceneTarget;
	public static IAsyncSaveDevice SaveDevice;
	public static string SaveStatusText = string.Empty;
	/// <summary>
	/// Filled one byte at a time by ReadSaveStream during LoadData and emptied at the start of
	/// every ready load.
	/// </summary>
	public static List<Byte> SaveBytes = new List<Byte>();
	/// <summary>
	/// All three texture axes clamp, so sampling at the scene target's edges does not wrap to the
	/// opposite side.
	/// </summary>
	public static SamplerState ClampSampler = new SamplerState() { Filter = TextureFilter.Anisotropic, AddressU = TextureAddressMode.Clamp, AddressV = TextureAddressMode.Clamp, AddressW = TextureAddressMode.Clamp, MaxAnisotropy = 0 };
	
	public GameApp()
	{
		GraphicsManager = new GraphicsDeviceManager(this);
		GraphicsManager.PreferredBackBufferWidth = 1280;
		GraphicsManager.PreferredBackBufferHeight = 720;
		base.Content.RootDirectory = StringResolver.LookupString(-1904387017);
		// Static alias of the instance content manager, so static code can load assets without a
		// GameApp reference.
		ContentStore = base.Content;
	}

	/// <summary>
	/// Any exception is caught and turned into a status string, so callers never see a failure. The
	/// status is set as soon as SaveAsync returns, and the delegate writes the whole array to the
	/// stream.
	/// </summary>
	public static void SaveData(byte[] data)
	{
		try
		{
			if (SaveDevice.IsReady == true)
			{
				SaveDevice.SaveAsync(GameState.SaveContainerName, GameState.SaveFile, delegate(Stream stream) { stream.Write(data, 0, data.Length); });
				GameState.SaveStatus = StringResolver.LookupString(-1904387039);
			}
			else
			{
				GameState.SaveStatus = StringResolver.LookupString(-1904387046);
			}
		}
		catch
		{
			GameState.SaveStatus = StringResolver.LookupString(-1904386955);
		}
	}

	public static void LoadData()
	{
		try
		{
			if (SaveDevice.IsReady == true)
			{
				// Cleared before the existence check, so a missing file leaves SaveBytes empty
				// instead of holding the previous load.
				SaveBytes.Clear();
				if (SaveDevice.FileExists(GameState.SaveContainerName, GameState.SaveFile) == true)
				{
					SaveDevice.Load(GameState.SaveContainerName, GameState.SaveFile, ReadSaveStream);
					GameState.SaveStatus = StringResolver.LookupString(-1904386965);
				}
				else
				{
					GameState.SaveStatus = StringResolver.LookupString(-1904387005);
				}
			}
			else
			{
				GameState.SaveStatus = StringResolver.LookupString(-1904386923);
			}
		}
		catch
		{
			GameState.SaveStatus = StringResolver.LookupString(-1904386832);
		}
	}

	protected override void Initialize()
	{
		EasyStorageSettings.SetSupportedLanguages(new Language[] { Language.English });
		SharedSaveDevice device = new SharedSaveDevice();
		base.Components.Add(device);
		SaveDevice = device;
		device.DeviceSelectorCanceled += new EventHandler<SaveDeviceEventArgs>(OnDeviceSelectorCanceled);
		device.DeviceDisconnected += new EventHandler<SaveDeviceEventArgs>(OnDeviceDisconnected);
		device.PromptForDevice();
		// Guide.IsTrialMode, read in Update, depends on this gamer services component being
		// registered.
		base.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
		base.Initialize();
	}

	protected override void LoadContent()
	{
		Batch = new SpriteBatch(GraphicsDevice);
		// Uses 4 multisamples, and PreserveContents keeps the target's contents when the device
		// switches back to the back buffer.
		SceneTarget = new RenderTarget2D(GraphicsDevice, 1920, 1080, false, SurfaceFormat.Color, DepthFormat.None, 4, RenderTargetUsage.PreserveContents);
		GameObject.Start();
	}

	protected override void UnloadContent()
	{
	}

	protected override void Update(GameTime gameTime)
	{
		if (GameState.ExitRequested == 1)
		{
			Exit();
		}
		// Gives 0 for the full game and 1 in trial mode. The value is left as it is while
		// LevelName equals the looked-up name.
		if (GameState.LevelName != StringResolver.LookupString(-1904386842))
		{
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == false)
			{
				GameState.IsRunning = (DrawFlags)0d;
			}
			else
			{
				GameState.IsRunning = (DrawFlags)1d;
			}
		}
		GameState.IsWindowActive = IsActive;
		// IsWindowActive is set before Step so the step sees current focus. CurrentTime is set
		// after it, so during Step it still holds the previous frame's total milliseconds.
		GameObject.Step();
		GameObject.CurrentTime = gameTime.TotalGameTime.TotalMilliseconds;
		base.Update(gameTime);
	}

	protected override void Draw(GameTime gameTime)
	{
		GraphicsDevice.SetRenderTarget(SceneTarget);
		GameObject.DrawRoom();
		GraphicsDevice.SetRenderTarget(null);
		GraphicsDevice.Clear(Color.Black);
		Batch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, ClampSampler, DepthStencilState.None, RasterizerState.CullNone);
		// Scales the 1920x1080 scene by 2/3 on each axis to fill the 1280x720 back buffer.
		Batch.Draw(SceneTarget, new Rectangle(0, 0, 1280, 720), Color.White);
		Batch.End();
		// For example, a frame of 16.67 ms gives 1000 / 16.67 ≈ 59.99, which rounds to 60.
		GameObject.Fps = Math.Round(1000d / gameTime.ElapsedGameTime.TotalMilliseconds);
		base.Draw(gameTime);
	}

	private static void ReadSaveStream(System.IO.Stream x)
	{
		using (BinaryReader reader = new BinaryReader(x))
		{
			// Reads one byte for each position up to the stream's Length and appends it to
			// SaveBytes.
			for (int i = 0; i < x.Length; i++)
			{
				SaveBytes.Add(reader.ReadByte());
			}
		}
	}

	private static void OnDeviceSelectorCanceled(object sender, SaveDeviceEventArgs e)
	{
		// Both handlers answer Force, so a cancelled selector or a disconnected device gets the
		// library's forced response instead of its default.
		e.Response = SaveDeviceEventResponse.Force;
	}

	private static void OnDeviceDisconnected(object sender, SaveDeviceEventArgs e)
	{
		e.Response = SaveDeviceEventResponse.Force;
	}
}
