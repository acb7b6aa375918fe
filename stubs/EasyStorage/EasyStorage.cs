// Small working replacement for the EasyStorage library, with only the members GameApp calls.
// The device is always this machine's disk: it is ready once PromptForDevice has run, and it
// really writes and reads the files, one folder per container under the user's data folder.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
	public enum Language
	{
		English
	}

	public enum SaveDeviceEventResponse
	{
		Nothing,
		Prompt,
		Force
	}

	public static class EasyStorageSettings
	{
		public static Language[] SupportedLanguages = new Language[0];

		public static void SetSupportedLanguages(params Language[] languages)
		{
			SupportedLanguages = languages;
		}
	}

	public class SaveDeviceEventArgs : EventArgs
	{
		public SaveDeviceEventResponse Response;
	}

	public interface IAsyncSaveDevice
	{
		bool IsReady { get; }
		void SaveAsync(string containerName, string fileName, Action<Stream> saveAction);
		bool FileExists(string containerName, string fileName);
		void Load(string containerName, string fileName, Action<Stream> loadAction);
	}

	/// <summary>
	/// Saves complete before SaveAsync returns, so a load that follows always sees them.
	/// </summary>
	public class SharedSaveDevice : IGameComponent, IAsyncSaveDevice
	{
		public static string RootFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

		public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
		public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

		public bool IsReady { get; private set; }

		public void Initialize()
		{
		}

		public void PromptForDevice()
		{
			IsReady = true;
		}

		public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
		{
			Directory.CreateDirectory(Path.Combine(RootFolder, containerName));
			using (FileStream stream = File.Create(FilePath(containerName, fileName)))
			{
				saveAction(stream);
			}
		}

		public bool FileExists(string containerName, string fileName)
		{
			return File.Exists(FilePath(containerName, fileName));
		}

		public void Load(string containerName, string fileName, Action<Stream> loadAction)
		{
			using (FileStream stream = File.OpenRead(FilePath(containerName, fileName)))
			{
				loadAction(stream);
			}
		}

		private static string FilePath(string containerName, string fileName)
		{
			return Path.Combine(RootFolder, containerName, fileName);
		}
	}
}
