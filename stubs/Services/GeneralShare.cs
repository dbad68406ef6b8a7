// Stand-in for the game's native share wrapper (GeneralShare): the image and text go into files under
// Application.temporaryCachePath; the image paths are kept in _sharedFiles.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GeneralShare : SingletonMonoBehaviour<GeneralShare>
{
	public readonly List<string> _sharedFiles = new List<string>();

	public void shareImageWithText(string subject, string text, Texture2D image)
	{
		Directory.CreateDirectory(Application.temporaryCachePath);
		string path = Path.Combine(Application.temporaryCachePath, "share_" + _sharedFiles.Count + ".png");
		File.WriteAllBytes(path, image.EncodeToPNG());
		File.WriteAllText(Path.ChangeExtension(path, ".txt"), subject + "\n" + text);
		_sharedFiles.Add(path);
		Debug.Log("[Share] " + path);
	}
}
