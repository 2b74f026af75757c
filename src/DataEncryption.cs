/*
 * Encodes strings with a keyed substitution. Each DataEncryptionPackage pairs a list of original
 * strings with unique random two-character codes, and the lookup is shifted by the character's
 * position, so the same character encodes differently at different places. DataEncryption
 * publishes its serialized packages in a static list on Awake and picks one by codeName. The
 * encoded text gets four random code characters at each end, which decoding strips before it
 * reverses the shift two characters at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 定一个加密方式的类，存储key和加密，解密key
/// </summary>
[Serializable]
public class DataEncryptionPackage
{
	//加密类的名称
	public string codeName;

	//原始key
	public List<string> originals;
	//加密key
	public List<string> encryptions;

	/// <summary>
	/// 初始化加密解密类
	/// </summary>
	/// <param name="name"></param>
	/// <param name="addOriginal"></param>
	public DataEncryptionPackage(string name, string[] addOriginal)
	{
		this.codeName = name;

		//加密key的元素库
		string randomStringList = "0123456789qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";

		originals = new List<string>();//添加原始key
		encryptions = new List<string>();//添加加密key


		//将参数的原始数据逐一装载到原始List中
		for (int n = 0; n < addOriginal.Length; n++)
		{
			originals.Add(addOriginal[n]);
		}

		//同时在加密数据List中加入原始List对应位置的加密数据
		for (int i = 0; i < addOriginal.Length; i++)
		{
			// Code i pairs with original i; Encryption and Decode rely on this index pairing.
			encryptions.Add(AddRandomValue(i, randomStringList));
		}
	}

	/// <summary>
	/// 加密
	/// </summary>
	/// <param name="original"></param>
	/// <param name="offset"></param>
	/// <returns></returns>
	public string Encryption(string original, int offset)
	{
		for (int i = 0; i < originals.Count; i++)//原始数据中寻找相同数据roginals数据
		{
			if (originals[i] == original)
			{

				// Wraps the shifted index back into range. With 10 codes, an original at 7 with
				// offset 5 gives 12, which wraps to 2, so code 2 is returned.
				while ((i + offset) >= encryptions.Count)
				{
					offset -= encryptions.Count;
				}

				return encryptions[i + offset];//返回加密数据
			}
		}

		// A character that is not among the originals encodes to nothing and is dropped from the
		// output.
		return string.Empty;
	}
	/// <summary>
	/// 解密
	/// </summary>
	/// <param name="encryption"></param>
	/// <param name="offset"></param>
	/// <returns></returns>
	public string Decode(string encryption, int offset)
	{
		for (int i = 0; i < encryptions.Count; i++)//寻找加密数据中是否有相同数据
		{
			if (encryptions[i] == encryption)
			{
				// Reverses the shift. With 10 codes, code 2 with offset 5 gives -3, the offset
				// becomes -5, and original 7 is returned.
				while ((i - offset) < 0)
				{
					offset -= encryptions.Count;
				}

				//偏移解密位置
				return originals[i - offset];//返回原始数据
			}
		}
		return string.Empty;
	}


	//判断加密数据是否重复
	string AddRandomValue(int i, string randomStringList)
	{
		string result = string.Empty;
		// Draws two characters from the 62-symbol alphabet and retries recursively until the pair
		// is not yet in use, so the codes in a package are distinct.
		result += randomStringList[UnityEngine.Random.Range(0, randomStringList.Length)].ToString();
		result += randomStringList[UnityEngine.Random.Range(0, randomStringList.Length)].ToString();


		for (int x = 0; x < encryptions.Count; x++)
		{
			if (encryptions[x] == result)
			{
				return AddRandomValue(i, randomStringList);
			}
		}

		return result;
	}

}

public class DataEncryption : MonoBehaviour
{



	/// <summary>
	/// Static so that the static methods can reach it; it is null until a DataEncryption has run
	/// Awake.
	/// </summary>
	public static List<DataEncryptionPackage> dataEncryptionPackages;
	public List<DataEncryptionPackage> _dataEncryptionPackages = new List<DataEncryptionPackage>();

	private void Awake()
	{
		dataEncryptionPackages = _dataEncryptionPackages;
	}

	/// <summary>
	/// 外部加密整形方法
	/// </summary>
	/// <param name="info"></param>
	/// <returns></returns>
	public static string Encryption(int info, string codeName)
	{
		return Encryption(info.ToString(), codeName);
	}
	/// <summary>
	/// 外部加密字符串方法
	/// </summary>
	/// <param name="info"></param>
	/// <returns></returns>
	public static string Encryption(string info, string codeName)
	{
		// Empty input returns an empty string rather than just the padding.
		if (info.ToString().Length >= 1)
		{
			return TransformationReinforce(info, GetCode(codeName), true);
		}

		return string.Empty;
	}


	/// <summary>
	/// 外部解密方法
	/// </summary>
	/// <param name="info"></param>
	/// <param name="codeName"></param>
	/// <returns></returns>
	public static string Decode(string info, string codeName)
	{
		// Encoded text has an even length, two characters per symbol plus eight of padding, so
		// odd-length input is rejected early.
		if (info.Length >= 2 && info.Length % 2 == 0) //判断数据是否符合解密条件
		{
			return TransformationReinforce(info, GetCode(codeName), false);
		}

		return string.Empty;
	}



	/// <summary>
	/// 通过名称获取加密条件
	/// </summary>
	/// <param name="codeName"></param>
	/// <returns></returns>
	static DataEncryptionPackage GetCode(string codeName)
	{
		// Returns the first package whose codeName matches, or null if none does.
		for (int i = 0; i < dataEncryptionPackages.Count; i++)
		{
			if (dataEncryptionPackages[i].codeName == codeName)
			{
				return dataEncryptionPackages[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 转换加密
	/// </summary>
	/// <param name="str">要处理的内容</param>
	/// <param name="codes">加码字典</param>
	/// <param name="is_Encryption">true 加密，false 解密</param>
	/// <returns></returns>
	static string TransformationReinforce(string str, DataEncryptionPackage codes, bool is_Encryption)
	{
		string result = string.Empty;
		if (is_Encryption)
		{
			for (int i = 0; i < str.Length; i++)
			{
				// The character's position is used as the offset, so "aa" encodes to two different
				// codes whenever the package has more than one entry.
				result += codes.Encryption(str[i].ToString(), i);
			}

			//添加干扰2位定位
			result = result.Insert(0, codes.encryptions[UnityEngine.Random.Range(0, codes.encryptions.Count)] + string.Empty + codes.encryptions[UnityEngine.Random.Range(0, codes.encryptions.Count)]);
			// Each end gets two random codes, four characters of padding that carry no data;
			// decoding removes exactly four characters from each end.
			result = result.Insert(result.Length, codes.encryptions[UnityEngine.Random.Range(0, codes.encryptions.Count)] + string.Empty + codes.encryptions[UnityEngine.Random.Range(0, codes.encryptions.Count)]);

			return result;
		}
		else
		{
			// Input of eight characters or fewer is only padding, so there is nothing to decode.
			if (str.Length <= 8)
			{
				return string.Empty;
			}
			else
			{
				str = str.Remove(0, 4);//去掉头4尾4的干扰位定位
				str = str.Remove(str.Length - 4);


				int offsetValue = 0;
				//正常加密
				if (str.Length % 2 == 0)
				{
					for (int i = 0; i < str.Length; i += 2)
					{
						// Reads the codes in pairs with offsets 0, 1, 2 and so on, matching the
						// positions used when encoding.
						result += codes.Decode(str.Substring(i, 2), offsetValue);
						offsetValue++;
					}
				}
				else
				{
					return string.Empty;
				}

				return result;
			}


		}
	}




}
