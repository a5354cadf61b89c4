using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public class ReadXML : MonoBehaviour
{
    public static Texture2D[] imgDownloadOtherGame = new Texture2D[3];
    public static string downloadOtherGameImage1_Link = string.Empty;
    public static string downloadOtherGameImage2_Link = string.Empty;
    public static string downloadOtherGameImage3_Link = string.Empty;

    // The promo list's address: a file path or a file:// URL.
    public string url;

    // Awake, because the promo panel's OnEnable reads the textures.
    void Awake()
    {
        Uri list = url.StartsWith("file:") ? new Uri(url) : new Uri(Path.GetFullPath(url));
        string[] links = { string.Empty, string.Empty, string.Empty };
        int i = 0;
        foreach (XElement promo in XDocument.Load(list.LocalPath).Root.Elements("promo"))
        {
            if (i == 3)
            {
                break;
            }
            // Images are named relative to the list.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(new Uri(list, (string)promo.Attribute("image")).LocalPath));
            imgDownloadOtherGame[i] = texture;
            links[i] = (string)promo.Attribute("link") ?? string.Empty;
            i++;
        }
        downloadOtherGameImage1_Link = links[0];
        downloadOtherGameImage2_Link = links[1];
        downloadOtherGameImage3_Link = links[2];
    }
}
