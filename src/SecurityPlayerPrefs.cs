using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Saved values encrypted with TripleDES under the caller's 16-byte key, stored as base64 in
/// PlayerPrefs.
/// </summary>
public static class SecurityPlayerPrefs {

	public static void SetString (string key, string value, byte[] keyBytes) {
		byte[] plain = Encoding.UTF8.GetBytes (value);
		PlayerPrefs.SetString (key, System.Convert.ToBase64String (Cipher (keyBytes).EncryptEcb (plain, PaddingMode.PKCS7)));
	}

	public static string GetString (string key, string defaultValue, byte[] keyBytes) {
		if (!PlayerPrefs.HasKey (key)) {
			return defaultValue;
		}
		byte[] secret = System.Convert.FromBase64String (PlayerPrefs.GetString (key));
		return Encoding.UTF8.GetString (Cipher (keyBytes).DecryptEcb (secret, PaddingMode.PKCS7));
	}

	// A 16-byte key is two-key TripleDES: the first 8 bytes are used again as the third key.
	static TripleDES Cipher (byte[] keyBytes) {
		TripleDES des = TripleDES.Create ();
		byte[] key = new byte[24];
		System.Array.Copy (keyBytes, key, 16);
		System.Array.Copy (keyBytes, 0, key, 16, 8);
		des.Key = key;
		return des;
	}
}
