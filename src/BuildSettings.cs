/*
 * Holds the build tool's per-variant settings and maps a chosen package variant to the files and
 * values a build needs: the compiler response file, push-notification plist, splash image, Android
 * manifest, SDK plugin folder, font, icon set and display name. A single shared copy is reached
 * through the static Instance property, which loads the asset named BuildSettings from a Resources
 * folder or, failing that, creates a fresh object holding the field defaults. Serialized fields
 * keep the selections made in the editor, such as default name, icon, font, export and edition
 * choices. The remaining fixed file names are combined with root folders, mostly under
 * Application.dataPath. The Get methods switch on an enum, return the matching path or value, and
 * return an empty string or empty list for any variant they do not handle.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Deriving from ScriptableObject lets these settings live as a Unity asset, so the serialized
/// selections survive between editor sessions when the asset exists.
/// </summary>
public class BuildSettings : ScriptableObject
{
	private const string buildSettingsAssetName = "BuildSettings";

	private const string buildSettingsPath = "BuildTool/Resources";

	private const string buildSettingsAssetExtension = ".asset";

	/// <summary>
	/// Cache for the shared settings object; filled on first use of Instance and reused afterwards.
	/// </summary>
	private static BuildSettings instance;

	/// <summary>
	/// Serialized, so the selection is stored in the asset. GetName turns the chosen value into one
	/// of the name strings below. With the initializer shown, a fresh object starts on
	/// Walnut_China, which GetName maps to name_walnut_chinese.
	/// </summary>
	[SerializeField]
	private BuildSettings.NameType default_nameType = BuildSettings.NameType.Walnut_China;

	/// <summary>
	/// Display names returned by GetName, one per NameType value. Being serialized, the asset's
	/// stored text takes precedence over these initializers once the asset has been saved.
	/// </summary>
	[SerializeField]
	private string name_walnut_english = "Yes! My Lord";

	[SerializeField]
	private string name_branolix_english = "Yes! My Lord";

	[SerializeField]
	private string name_branolix_korean = "韩国版";

	[SerializeField]
	private string name_branolix_chinese_traditional = "领主我最大";

	[SerializeField]
	private string name_walnut_chinese = "复仇者传奇";

	/// <summary>
	/// No initializer, so a fresh object holds enum value 0, which is Walnut.
	/// </summary>
	[SerializeField]
	private BuildSettings.IconType_IOS default_iconType_ios;

	/// <summary>
	/// Seven icon file names shared by all iOS icon sets. GetIconsIOS joins each one, in this
	/// order, to the root folder of the chosen set, so adding or removing an entry changes the
	/// length of every iOS icon list.
	/// </summary>
	[SerializeField]
	private string[] icons_ios = new string[]
	{
		"152.png",
		"144.png",
		"120.png",
		"114.png",
		"76.png",
		"72.png",
		"57.png"
	};

	/// <summary>
	/// No initializer, so a fresh object holds enum value 0, which is Walnut.
	/// </summary>
	[SerializeField]
	private BuildSettings.IconType_Android default_iconType_android;

	/// <summary>
	/// Five icon file names shared by all Android icon sets. GetIconsAndroid joins each one, in
	/// this order, to the chosen root folder.
	/// </summary>
	[SerializeField]
	private string[] icons_android = new string[]
	{
		"144.png",
		"96.png",
		"72.png",
		"48.png",
		"36.png"
	};

	/// <summary>
	/// Icon roots begin with Assets and are returned as they stand, without Application.dataPath,
	/// so they stay relative to the project folder. The splash paths below are the opposite case:
	/// they are relative to the Assets folder itself and get joined to Application.dataPath by
	/// their properties.
	/// </summary>
	[SerializeField]
	private string iconRootPath_default = "Assets/Artwork/Logo/Icon";

	[SerializeField]
	private string iconRootPath_branolix_korea = "Assets/Artwork/Logo/Icon_BranoLix";

	[SerializeField]
	private string iconRootPath_branolix_gat = "Assets/Artwork/Logo/Icon_GAT";

	[SerializeField]
	private string iconRootPath_walnut_uc = "Assets/Artwork/Logo/Icon_Uc";

	[SerializeField]
	private string iconRootPath_walnut_lenovo = "Assets/Artwork/Logo/Icon_Lenovo";

	/// <summary>
	/// Splash sources are relative to the Assets folder. The matching properties join them to
	/// Application.dataPath, and GetSplash picks one per package variant.
	/// </summary>
	[SerializeField]
	private string walnut_ios_splash = "Artwork/Splash/walnutIos/Splash.png";

	[SerializeField]
	private string walnut_android_splash = "Artwork/Splash/walnutAndroid/Splash.png";

	[SerializeField]
	private string walnut_360_splash = "Artwork/Splash/360/Splash.png";

	[SerializeField]
	private string walnut_XiaoMi_splash = "Artwork/Splash/XiaoMi/Splash.png";

	[SerializeField]
	private string walnut_baidu_splash = "Artwork/Splash/baidu/Splash.png";

	[SerializeField]
	private string walnut_wdj_splash = "Artwork/Splash/wdj/Splash.png";

	[SerializeField]
	private string walnut_tencent_splash = "Artwork/Splash/tencent/Splash.png";

	[SerializeField]
	private string walnut_uc_splash = "Artwork/Splash/uc/Splash.png";

	[SerializeField]
	private string walnut_lenovo_splash = "Artwork/Splash/lenovo/Splash.png";

	[SerializeField]
	private string walnut_LJ_splash = "Artwork/Splash/LJ/Splash.png";

	[SerializeField]
	private string walnut_facebook_splash = "Artwork/Splash/Facebook/Splash.png";

	[SerializeField]
	private string walnut_smart_splash = "Artwork/Splash/smart/Splash.png";

	/// <summary>
	/// Single destination for the chosen splash image, also joined to Application.dataPath by
	/// SplashDest. Every variant's splash therefore targets the same file.
	/// </summary>
	[SerializeField]
	private string splashDest = "Artwork/Splash/Splash.png";

	/// <summary>
	/// No initializer, so a fresh object holds enum value 0, which is FangZhengZhengCuHei.
	/// </summary>
	[SerializeField]
	private BuildSettings.FontType default_fontType;

	/// <summary>
	/// Font paths start with Assets and are returned unchanged by their properties and by GetFont,
	/// so they are project-relative.
	/// </summary>
	[SerializeField]
	private string font_FangZhengZhengCuHei = "Assets/Fonts/Walnut.ttf";

	[SerializeField]
	private string font_FangZhengCuYuanTaiwan = "Assets/Fonts/Taiwan.ttf";

	/// <summary>
	/// No initializer, so a fresh object holds enum value 0, which is Apk.
	/// </summary>
	[SerializeField]
	private BuildSettings.ExportType default_exportType;

	/// <summary>
	/// Edition choices that GetSmcs_Walnut and GetSmcs_BranoLix_Korea accept as arguments. Without
	/// initializers they start at value 0, which is TEST_EDITION_1 and Naver.
	/// </summary>
	[SerializeField]
	private BuildSettings.SmcsEdition_Walnut walnut_smcs_type;

	[SerializeField]
	private BuildSettings.SmcsEdition_BranoLix_Korea branolix_korea_smcs_type;

	/// <summary>
	/// Explicitly set to Normal. Without the initializer it would default to value 0, which is
	/// Alpha.
	/// </summary>
	[SerializeField]
	private BuildSettings.SmcsEdition_BranoLix_GAT branolix_gat_smcs_type = BuildSettings.SmcsEdition_BranoLix_GAT.Normal;

	/// <summary>
	/// From here down the fields are private and lack SerializeField, so Unity does not store them
	/// in the asset. Their values always come from these initializers, and any change made through
	/// a setter lives only on the object in memory. smcsDest is relative to Application.dataPath
	/// and gives the single response-file destination.
	/// </summary>
	private string smcsDest = "smcs.rsp";

	/// <summary>
	/// Folder under Assets that holds every per-variant .rsp file; the smcs properties join their
	/// file names to it.
	/// </summary>
	private string smcsRootPath = "Smcs";

	/// <summary>
	/// Destination and source folder for the push plist, both relative to Application.dataPath.
	/// GetPushPlist picks a source file inside pushPlistRootPath.
	/// </summary>
	private string pushPlistDest = "Plugins/BaiduPush/BPushConfig.plist";

	private string pushPlistRootPath = "Plugins/BaiduPush";

	/// <summary>
	/// Destination and source folder for the Android manifest, both relative to
	/// Application.dataPath. GetManifest picks a source file inside manifestRootPath.
	/// </summary>
	private string manifestDest = "Plugins/Android/AndroidManifest.xml";

	private string manifestRootPath = "Plugins/Android/AndroidManifests";

	/// <summary>
	/// These two segments start with a slash and are appended to Application.dataPath by string
	/// concatenation rather than by Path.Combine. Path.Combine treats a rooted second argument as
	/// the whole result, so it would have dropped the dataPath prefix.
	/// </summary>
	private string androidPluginDest = "/Plugins/Android";

	private string android_Plugin_SdkRoot = "/SdkRes/Android";

	/// <summary>
	/// Walnut iOS values. The bundle identifier is fixed, the version name has a setter, and the
	/// plist and .rsp names are file names resolved against the shared root folders.
	/// </summary>
	private string walnut_ios_bundleIdentifier = "com.walnut.yesmylord";

	private string walnut_ios_bundleVersionName = "1.0.0";

	private string walnut_ios_pushPlist = "BPushConfig_Original.plist";

	private string walnut_ios_smcs_test_1 = "smcs_Walnut_Test_1.rsp";

	private string walnut_ios_smcs_test_2 = "smcs_Walnut_Test_2.rsp";

	/// <summary>
	/// Bundle identifiers for the Walnut Android channel builds, one per channel. Each is exposed
	/// read-only by the property of the same name.
	/// </summary>
	private string walnut_android_bundleIdentifier = "com.walnut.eod";

	private string walnut_android_bundleIdentifier_360 = "com.velberio.avenger.store360";

	private string walnut_android_bundleIdentifier_XiaoMi = "com.velberio.avenger.mi";

	private string walnut_android_bundleIdentifier_baidu = "com.velberio.avenger.baidu";

	private string walnut_android_bundleIdentifier_wdj = "com.velberio.avenger.wdj";

	private string walnut_android_bundleIdentifier_uc = "com.velberio.avenger.uc";

	private string walnut_android_bundleIdentifier_tencent = "com.walnut.avenger.tx";

	private string walnut_android_bundleIdentifier_lenovo = "com.velberio.avenger.lenovo";

	private string walnut_android_bundleIdentifier_LJ = "com.milalix.p1511";

	private string walnut_android_bundleIdentifier_facebook = "com.velberio.avenger.facebook";

	private string walnut_android_bundleVersionName = "1.0.0";

	/// <summary>
	/// Starts at 1; the setter refuses values of zero or below, so this field stays positive.
	/// </summary>
	private int walnut_android_bundleVersionCode = 1;

	private string walnut_android_manifest = "AndroidManifest_Original.xml";

	/// <summary>
	/// SDK folder segments keep a leading slash because they are appended to AndroidPluginSdkRoot
	/// by concatenation. For example, "/Walnut360" becomes Application.dataPath +
	/// "/SdkRes/Android/Walnut360".
	/// </summary>
	private string walnut_androidSdkPath = "/WalnutTest";

	private string walnut_android_smcs_test_1 = "smcs_Walnut_Test_1.rsp";

	private string walnut_android_smcs_test_2 = "smcs_Walnut_Test_2.rsp";

	/// <summary>
	/// Each Chinese Android channel has a response file, resolved against SmcsRootPath, and an SDK
	/// folder, resolved against AndroidPluginSdkRoot. GetSmcs and GetSdkPath select among them.
	/// </summary>
	private string walnut_android_smcs_china_360 = "smcs_Walnut_China_360.rsp";

	private string walnut_360_sdk_path = "/Walnut360";

	private string walnut_360_Test_sdk_path = "/Walnut360Test";

	private string walnut_android_smcs_china_XiaoMi = "smcs_Walnut_China_XiaoMi.rsp";

	private string walnut_XiaoMi_sdk_path = "/WalnutXiaoMi";

	private string walnut_android_smcs_china_baidu = "smcs_Walnut_China_Baidu.rsp";

	private string walnut_baidu_sdk_path = "/WalnutBaidu";

	private string walnut_android_smcs_china_wdj = "smcs_Walnut_China_Wdj.rsp";

	private string walnut_wdj_sdk_path = "/WalnutWdj";

	private string walnut_android_smcs_china_uc = "smcs_Walnut_China_UC.rsp";

	private string walnut_uc_sdk_path = "/WalnutUC";

	private string walnut_android_smcs_china_tencent = "smcs_Walnut_China_tencent.rsp";

	private string walnut_tencent_sdk_path = "/WalnutTencent";

	private string walnut_android_smcs_china_lenovo = "smcs_Walnut_China_Lenovo.rsp";

	private string walnut_lenovo_sdk_path = "/WalnutLenovo";

	private string walnut_android_smcs_china_LJ = "smcs_Walnut_China_LJ.rsp";

	private string walnut_LJ_sdk_path = "/WalnutLJ";

	private string walnut_LJ_TXsdk_path = "/WalnutLJ_TX";

	private string walnut_android_smcs_china_facebook = "smcs_Walnut_China_Facebook.rsp";

	private string walnut_facebook_sdk_path = "/WalnutFacebook";

	/// <summary>
	/// BranoLix Korea iOS values. There are three response files (Naver login, its test variant and
	/// Kakao login) and the push plist name for this build.
	/// </summary>
	private string branolix_korea_ios_bundleIdentifier = "com.branolix.yesmylord";

	private string branolix_korea_ios_bundleVersionName = "1.0.0";

	private string branolix_korea_ios_smcs_naver = "smcs_BranoLix_IOS(NaverLogin).rsp";

	private string branolix_korea_ios_smcs_naver_Test = "smcs_BranoLix_IOS(NaverLogin)_Test.rsp";

	private string branolix_korea_ios_smcs_kakao = "smcs_BranoLix_IOS(KakaoLogin).rsp";

	private string branolix_korea_ios_pushPlist = "BPushConfig_BranoLix.plist";

	/// <summary>
	/// Each Korean Android store build has the same shape: bundle identifier, version name, version
	/// code, three response files and a manifest file name resolved against ManifestRootPath. The
	/// next blocks repeat this shape for the other stores.
	/// </summary>
	private string branolix_korea_google_bundleIdentifier = "com.branolix.yesmylord.googleplay";

	private string branolix_korea_google_bundleVersionName = "1.0.0";

	private int branolix_korea_google_bundleVersionCode = 1;

	private string branolix_korea_google_smcs_naver = "smcs_BranoLix_GooglePlay(NaverLogin).rsp";

	private string branolix_korea_google_smcs_naver_Test = "smcs_BranoLix_GooglePlay(NaverLogin)_Test.rsp";

	private string branolix_korea_google_smcs_kakao = "smcs_BranoLix_GooglePlay(KakaoLogin).rsp";

	private string branolix_korea_google_manifest = "AndroidManifest_BranoLix_GooglePlay.xml";

	private string branolix_korea_naver_bundleIdentifier = "com.branolix.yesmylord.naver";

	private string branolix_korea_naver_bundleVersionName = "1.0.0";

	private int branolix_korea_naver_bundleVersionCode = 1;

	private string branolix_korea_naver_smcs_naver = "smcs_BranoLix_Naver(NaverLogin).rsp";

	private string branolix_korea_naver_smcs_naver_Test = "smcs_BranoLix_Naver(NaverLogin)_Test.rsp";

	private string branolix_korea_naver_smcs_kakao = "smcs_BranoLix_Naver(KakaoLogin).rsp";

	private string branolix_korea_naver_manifest = "AndroidManifest_BranoLix_Naver.xml";

	private string branolix_korea_tstore_bundleIdentifier = "com.branolix.yesmylord.tstore";

	private string branolix_korea_tstore_bundleVersionName = "1.0.0";

	private int branolix_korea_tstore_bundleVersionCode = 1;

	private string branolix_korea_tstore_smcs_naver = "smcs_BranoLix_TStore(NaverLogin).rsp";

	private string branolix_korea_tstore_smcs_naver_Test = "smcs_BranoLix_TStore(NaverLogin)_Test.rsp";

	private string branolix_korea_tstore_smcs_kakao = "smcs_BranoLix_TStore(KakaoLogin).rsp";

	private string branolix_korea_tstore_manifest = "AndroidManifest_BranoLix_Tstore.xml";

	private string branolix_korea_uplus_bundleIdentifier = "com.branolix.yesmylord.uplus";

	private string branolix_korea_uplus_bundleVersionName = "1.0.0";

	private int branolix_korea_uplus_bundleVersionCode = 1;

	private string branolix_korea_uplus_smcs_naver = "smcs_BranoLix_UPlus(NaverLogin).rsp";

	private string branolix_korea_uplus_smcs_naver_Test = "smcs_BranoLix_UPlus(NaverLogin)_Test.rsp";

	private string branolix_korea_uplus_smcs_kakao = "smcs_BranoLix_UPlus(KakaoLogin).rsp";

	private string branolix_korea_uplus_manifest = "AndroidManifest_BranoLix_Uplus.xml";

	private string branolix_korea_olleh_bundleIdentifier = "com.branolix.yesmylord.olleh";

	private string branolix_korea_olleh_bundleVersionName = "1.0.0";

	private int branolix_korea_olleh_bundleVersionCode = 1;

	private string branolix_korea_olleh_smcs_naver = "smcs_BranoLix_Olleh(NaverLogin).rsp";

	private string branolix_korea_olleh_smcs_naver_Test = "smcs_BranoLix_Olleh(NaverLogin)_Test.rsp";

	private string branolix_korea_olleh_smcs_kakao = "smcs_BranoLix_Olleh(KakaoLogin).rsp";

	private string branolix_korea_olleh_manifest = "AndroidManifest_BranoLix_Olleh.xml";

	/// <summary>
	/// BranoLix GAT iOS values. There are two response files, normal and alpha, chosen by the GAT
	/// edition, plus its push plist.
	/// </summary>
	private string branolix_gat_ios_bundleIdentifier = "com.branolix.yesmylordtw";

	private string branolix_gat_ios_bundleVersionName = "1.0.0";

	private string branolix_gat_ios_smcs = "smcs_BranoLix_GAT_IOS.rsp";

	private string branolix_gat_ios_smcs_alpha = "smcs_BranoLix_GAT_IOS(Alpha).rsp";

	private string branolix_gat_ios_pushPlist = "BPushConfig_BranoLix_GAT.plist";

	/// <summary>
	/// GAT Google Play values. These include an SDK folder segment, which GetSdkPath appends to
	/// AndroidPluginSdkRoot.
	/// </summary>
	private string branolix_gat_google_bundleIdentifier = "com.branolix.yesmylord.googleplayGat";

	private string branolix_gat_google_bundleVersionName = "1.0.0";

	private int branolix_gat_google_bundleVersionCode = 1;

	private string branolix_gat_google_smcs = "smcs_BranoLix_GAT_GooglePlay.rsp";

	private string branolix_gat_google_smcs_alpha = "smcs_BranoLix_GAT_GooglePlay(Alpha).rsp";

	private string branolix_gat_google_manifest = "AndroidManifest_BranoLix_GAT_GooglePlay.xml";

	private string branolix_gat_google_sdk_path = "/SmartGAT_GooglePlay";

	/// <summary>
	/// GAT MyCard values, with the same shape as the GAT Google Play block above.
	/// </summary>
	private string branolix_gat_mycard_bundleIdentifier = "com.branolix.yesmylord.googleplayGat";

	private string branolix_gat_mycard_bundleVersionName = "1.0.0";

	private int branolix_gat_mycard_bundleVersionCode = 1;

	private string branolix_gat_mycard_smcs = "smcs_BranoLix_GAT_MyCard.rsp";

	private string branolix_gat_mycard_smcs_alpha = "smcs_BranoLix_GAT_MyCard(Alpha).rsp";

	private string branolix_gat_mycard_manifest = "AndroidManifest_BranoLix_GAT_MyCard.xml";

	private string branolix_gat_mycard_sdk_path = "/SmartGAT_Mycard";

	/// <summary>
	/// Edition value for the MyCard build. It is not stored in the asset, so each fresh load resets
	/// it to Normal.
	/// </summary>
	private BuildSettings.SmcsEdition_BranoLix_GAT branolix_gat_mycard_smcs_test = BuildSettings.SmcsEdition_BranoLix_GAT.Normal;

	/// <summary>
	/// Lazily resolves the shared settings object. Resources.Load searches every Resources folder
	/// for an asset named BuildSettings, and the as cast yields null if that asset is of another
	/// type. Unity's overloaded == null is also true for a destroyed object, so a destroyed cache
	/// triggers a fresh load.
	/// </summary>
	private static BuildSettings Instance
	{
		get
		{
			if (BuildSettings.instance == null)
			{
				BuildSettings.instance = (Resources.Load("BuildSettings") as BuildSettings);
				if (BuildSettings.instance == null)
				{
					// With no asset found, an in-memory object is created. It carries only the
					// field initializers as values and is not written to disk.
					BuildSettings.instance = ScriptableObject.CreateInstance<BuildSettings>();
				}
			}
			return BuildSettings.instance;
		}
	}

	/// <summary>
	/// Setter pattern used throughout: the field is assigned and DirtyEditor is called only when
	/// the new value differs, so assigning the current value does nothing.
	/// </summary>
	public BuildSettings.NameType Default_NameType
	{
		get
		{
			return this.default_nameType;
		}
		set
		{
			if (this.default_nameType != value)
			{
				this.default_nameType = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Selected Android icon set, passed by callers to GetIconsAndroid. The setter follows the same
	/// change-only pattern.
	/// </summary>
	public BuildSettings.IconType_Android Default_IconType_Android
	{
		get
		{
			return this.default_iconType_android;
		}
		set
		{
			if (this.default_iconType_android != value)
			{
				this.default_iconType_android = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public BuildSettings.IconType_IOS Default_IconType_IOS
	{
		get
		{
			return this.default_iconType_ios;
		}
		set
		{
			if (this.default_iconType_ios != value)
			{
				this.default_iconType_ios = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Icon root getters return the stored project-relative path as is; the root is combined with
	/// each file name only inside GetIconsIOS and GetIconsAndroid.
	/// </summary>
	public string IconRootPath_Default
	{
		get
		{
			return this.iconRootPath_default;
		}
	}

	public string IconRootPath_Branolix_Korea
	{
		get
		{
			return this.iconRootPath_branolix_korea;
		}
	}

	public string IconRootPath_Branolix_GAT
	{
		get
		{
			return this.iconRootPath_branolix_gat;
		}
	}

	public string IconRootPath_Walnut_UC
	{
		get
		{
			return this.iconRootPath_walnut_uc;
		}
	}

	public string IconRootPath_Walnut_Lenovo
	{
		get
		{
			return this.iconRootPath_walnut_lenovo;
		}
	}

	/// <summary>
	/// Splash getters join the Assets-relative path to Application.dataPath. For a project whose
	/// dataPath is /Proj/Assets, this returns /Proj/Assets/Artwork/Splash/walnutIos/Splash.png.
	/// </summary>
	public string Walnut_ios_splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_ios_splash);
		}
	}

	public string Walnut_android_splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_android_splash);
		}
	}

	public string Walnut_360_splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_360_splash);
		}
	}

	public string Walnut_XiaoMi_splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_XiaoMi_splash);
		}
	}

	public string Walnut_Baidu_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_baidu_splash);
		}
	}

	public string Walnut_Wdj_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_wdj_splash);
		}
	}

	public string Walnut_Tencent_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_tencent_splash);
		}
	}

	public string Walnut_UC_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_uc_splash);
		}
	}

	public string Walnut_Lenovo_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_lenovo_splash);
		}
	}

	public string Walnut_LJ_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_LJ_splash);
		}
	}

	public string Walnut_Facebook_Splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_facebook_splash);
		}
	}

	public string Walnut_smart_splash
	{
		get
		{
			return Path.Combine(Application.dataPath, this.walnut_smart_splash);
		}
	}

	/// <summary>
	/// Same joining as the sources, so for that project the destination is
	/// /Proj/Assets/Artwork/Splash/Splash.png.
	/// </summary>
	public string SplashDest
	{
		get
		{
			return Path.Combine(Application.dataPath, this.splashDest);
		}
	}

	/// <summary>
	/// Selected font, passed by callers to GetFont to obtain a path.
	/// </summary>
	public BuildSettings.FontType Default_FontType
	{
		get
		{
			return this.default_fontType;
		}
		set
		{
			if (this.default_fontType != value)
			{
				this.default_fontType = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Font_FangZhengZhengCuHei
	{
		get
		{
			return this.font_FangZhengZhengCuHei;
		}
	}

	public string Font_FangZhengCuYuanTaiwan
	{
		get
		{
			return this.font_FangZhengCuYuanTaiwan;
		}
	}

	/// <summary>
	/// Selected export format. Nothing in this class reads it besides this property.
	/// </summary>
	public BuildSettings.ExportType Default_ExportType
	{
		get
		{
			return this.default_exportType;
		}
		set
		{
			if (this.default_exportType != value)
			{
				this.default_exportType = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Edition selections per product line. The Get methods do not read these fields; callers pass
	/// them in as arguments.
	/// </summary>
	public BuildSettings.SmcsEdition_Walnut Walnut_Smcs_Type
	{
		get
		{
			return this.walnut_smcs_type;
		}
		set
		{
			if (this.walnut_smcs_type != value)
			{
				this.walnut_smcs_type = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public BuildSettings.SmcsEdition_BranoLix_Korea Branolix_Korea_Smcs_Type
	{
		get
		{
			return this.branolix_korea_smcs_type;
		}
		set
		{
			if (this.branolix_korea_smcs_type != value)
			{
				this.branolix_korea_smcs_type = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public BuildSettings.SmcsEdition_BranoLix_GAT Branolix_GAT_Smcs_Type
	{
		get
		{
			return this.branolix_gat_smcs_type;
		}
		set
		{
			if (this.branolix_gat_smcs_type != value)
			{
				this.branolix_gat_smcs_type = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Path.Combine inserts the separator between dataPath and the relative name, so for
	/// /Proj/Assets this gives /Proj/Assets/smcs.rsp.
	/// </summary>
	public string SmcsDest
	{
		get
		{
			return Path.Combine(Application.dataPath, this.smcsDest);
		}
	}

	/// <summary>
	/// Root of all response files. The per-variant smcs properties combine it with their file name,
	/// for example /Proj/Assets/Smcs/smcs_Walnut_Test_1.rsp.
	/// </summary>
	public string SmcsRootPath
	{
		get
		{
			return Path.Combine(Application.dataPath, this.smcsRootPath);
		}
	}

	public string PushPlistDest
	{
		get
		{
			return Path.Combine(Application.dataPath, this.pushPlistDest);
		}
	}

	public string PushPlistRootPath
	{
		get
		{
			return Path.Combine(Application.dataPath, this.pushPlistRootPath);
		}
	}

	/// <summary>
	/// Manifest destination and source root, combined the same way as the smcs paths.
	/// </summary>
	public string ManifestDest
	{
		get
		{
			return Path.Combine(Application.dataPath, this.manifestDest);
		}
	}

	public string ManifestRootPath
	{
		get
		{
			return Path.Combine(Application.dataPath, this.manifestRootPath);
		}
	}

	/// <summary>
	/// Concatenation works here because the segment already begins with a slash. With /Proj/Assets
	/// this gives /Proj/Assets/Plugins/Android.
	/// </summary>
	public string AndroidPluginDest
	{
		get
		{
			return Application.dataPath + this.androidPluginDest;
		}
	}

	/// <summary>
	/// Base for every SDK folder property, for example /Proj/Assets/SdkRes/Android.
	/// </summary>
	public string AndroidPluginSdkRoot
	{
		get
		{
			return Application.dataPath + this.android_Plugin_SdkRoot;
		}
	}

	public string Walnut_IOS_BundleIdentifier
	{
		get
		{
			return this.walnut_ios_bundleIdentifier;
		}
	}

	/// <summary>
	/// String != compares contents, so setting an equal version string does not count as a change.
	/// Because the backing field is not serialized, the new value is not stored in the asset.
	/// </summary>
	public string Walnut_IOS_BundleVersionName
	{
		get
		{
			return this.walnut_ios_bundleVersionName;
		}
		set
		{
			if (this.walnut_ios_bundleVersionName != value)
			{
				this.walnut_ios_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// File path properties resolve their root through the shared Instance rather than this object.
	/// Any object therefore yields paths built from the same roots, which all come from field
	/// initializers.
	/// </summary>
	public string Walnut_IOS_PushPlist
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.PushPlistRootPath, this.walnut_ios_pushPlist);
		}
	}

	/// <summary>
	/// Both Walnut iOS and Walnut Android test editions name the same .rsp files, so they resolve
	/// to identical paths.
	/// </summary>
	public string Walnut_IOS_Smcs_Test_1
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_ios_smcs_test_1);
		}
	}

	public string Walnut_IOS_Smcs_Test_2
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_ios_smcs_test_2);
		}
	}

	public string Walnut_Android_BundleIdentifier
	{
		get
		{
			return this.walnut_android_bundleIdentifier;
		}
	}

	public string Walnut_Android_BundleIdentifier_360
	{
		get
		{
			return this.walnut_android_bundleIdentifier_360;
		}
	}

	public string Walnut_Android_BundleIdentifier_XiaoMi
	{
		get
		{
			return this.walnut_android_bundleIdentifier_XiaoMi;
		}
	}

	public string Walnut_Android_BundleIdentifier_Baidu
	{
		get
		{
			return this.walnut_android_bundleIdentifier_baidu;
		}
	}

	public string Walnut_Android_BundleIdentifier_Wdj
	{
		get
		{
			return this.walnut_android_bundleIdentifier_wdj;
		}
	}

	public string Walnut_Android_BundleIdentifier_UC
	{
		get
		{
			return this.walnut_android_bundleIdentifier_uc;
		}
	}

	public string Walnut_Android_BundleIdentifier_Tencent
	{
		get
		{
			return this.walnut_android_bundleIdentifier_tencent;
		}
	}

	public string Walnut_Android_BundleIdentifier_Lenovo
	{
		get
		{
			return this.walnut_android_bundleIdentifier_lenovo;
		}
	}

	public string Walnut_Android_BundleIdentifier_LJ
	{
		get
		{
			return this.walnut_android_bundleIdentifier_LJ;
		}
	}

	public string Walnut_Android_BundleIdentifier_Facebook
	{
		get
		{
			return this.walnut_android_bundleIdentifier_facebook;
		}
	}

	public string Walnut_Android_BundleVersionName
	{
		get
		{
			return this.walnut_android_bundleVersionName;
		}
		set
		{
			if (this.walnut_android_bundleVersionName != value)
			{
				this.walnut_android_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Guard order matters: the value &gt; 0 test runs first, so 0 or -3 is silently ignored and
	/// the code stays at its previous value, for example 1.
	/// </summary>
	public int Walnut_Android_BundleVersionCode
	{
		get
		{
			return this.walnut_android_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.walnut_android_bundleVersionCode != value)
			{
				this.walnut_android_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Resolves to the manifest root plus the file name, for example
	/// /Proj/Assets/Plugins/Android/AndroidManifests/AndroidManifest_Original.xml.
	/// </summary>
	public string Walnut_Android_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.walnut_android_manifest);
		}
	}

	/// <summary>
	/// Concatenates the SDK root and the segment, for example
	/// /Proj/Assets/SdkRes/Android/WalnutTest.
	/// </summary>
	public string Walnut_android_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_androidSdkPath;
		}
	}

	public string Walnut_Android_Smcs_Test_1
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_test_1);
		}
	}

	public string Walnut_Android_Smcs_Test_2
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_test_2);
		}
	}

	/// <summary>
	/// Response file for the 360 channel. GetSmcs reaches it only through the Walnut_Android
	/// package version with the China_360 edition, not through Walnut_360.
	/// </summary>
	public string Walnut_Android_Smcs_china_360
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_360);
		}
	}

	public string Walnut_360_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_360_sdk_path;
		}
	}

	/// <summary>
	/// Only the SDK folder differs for the 360 test build; GetSdkPath returns it for
	/// Walnut_360_Test.
	/// </summary>
	public string Walnut_360_Test_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_360_Test_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_china_XiaoMi
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_XiaoMi);
		}
	}

	public string Walnut_XiaoMi_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_XiaoMi_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_Baidu
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_baidu);
		}
	}

	public string Walnut_Baidu_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_baidu_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_Wdj
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_wdj);
		}
	}

	public string Walnut_Wdj_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_wdj_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_UC
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_uc);
		}
	}

	public string Walnut_UC_Sdk_Path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_uc_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_Tencent
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_tencent);
		}
	}

	public string Walnut_Tencent_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_tencent_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_Lenovo
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_lenovo);
		}
	}

	public string Walnut_Lenovo_Sdk_Path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_lenovo_sdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_LJ
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_LJ);
		}
	}

	public string Walnut_LJ_Sdk_Path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_LJ_sdk_path;
		}
	}

	/// <summary>
	/// LJ_TX has its own SDK folder but shares the LJ splash in GetSplash.
	/// </summary>
	public string Walnut_LJ_TX_Sdk_Path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_LJ_TXsdk_path;
		}
	}

	public string Walnut_Android_Smcs_China_Facebook
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.walnut_android_smcs_china_facebook);
		}
	}

	public string Walnut_Facebook_Sdk_Path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.walnut_facebook_sdk_path;
		}
	}

	/// <summary>
	/// Korea iOS identifier and version. The Korea Android stores that follow expose the same set
	/// of properties with an added version code.
	/// </summary>
	public string Branolix_Korea_IOS_BundleIdentifier
	{
		get
		{
			return this.branolix_korea_ios_bundleIdentifier;
		}
	}

	public string Branolix_Korea_IOS_BundleVersionName
	{
		get
		{
			return this.branolix_korea_ios_bundleVersionName;
		}
		set
		{
			if (this.branolix_korea_ios_bundleVersionName != value)
			{
				this.branolix_korea_ios_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// The three Korea iOS response files that GetSmcs chooses between using the Korea edition.
	/// </summary>
	public string Branolix_Korea_IOS_Smcs_Naver
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_ios_smcs_naver);
		}
	}

	public string Branolix_Korea_IOS_Smcs_Naver_Test
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_ios_smcs_naver_Test);
		}
	}

	public string Branolix_Korea_IOS_Smcs_Kakao
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_ios_smcs_kakao);
		}
	}

	public string Branolix_Korea_IOS_PushPlist
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.PushPlistRootPath, this.branolix_korea_ios_pushPlist);
		}
	}

	public string Branolix_Korea_Google_BundleIdentifier
	{
		get
		{
			return this.branolix_korea_google_bundleIdentifier;
		}
	}

	public string Branolix_Korea_Google_BundleVersionName
	{
		get
		{
			return this.branolix_korea_google_bundleVersionName;
		}
		set
		{
			if (this.branolix_korea_google_bundleVersionName != value)
			{
				this.branolix_korea_google_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	/// <summary>
	/// Version codes for every store follow the same guard: the value must be positive and
	/// different from the current one.
	/// </summary>
	public int Branolix_Korea_Google_BundleVersionCode
	{
		get
		{
			return this.branolix_korea_google_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_korea_google_bundleVersionCode != value)
			{
				this.branolix_korea_google_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_Korea_Google_Smcs_Naver
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_google_smcs_naver);
		}
	}

	public string Branolix_Korea_Google_Smcs_Naver_Test
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_google_smcs_naver_Test);
		}
	}

	public string Branolix_Korea_Google_Smcs_Kakao
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_google_smcs_kakao);
		}
	}

	public string Branolix_Korea_Google_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_korea_google_manifest);
		}
	}

	/// <summary>
	/// Naver store properties; the Tstore, Uplus and Olleh blocks below repeat the same members and
	/// guards.
	/// </summary>
	public string Branolix_Korea_Naver_BundleIdentifier
	{
		get
		{
			return this.branolix_korea_naver_bundleIdentifier;
		}
	}

	public string Branolix_Korea_Naver_BundleVersionName
	{
		get
		{
			return this.branolix_korea_naver_bundleVersionName;
		}
		set
		{
			if (this.branolix_korea_naver_bundleVersionName != value)
			{
				this.branolix_korea_naver_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public int Branolix_Korea_Naver_BundleVersionCode
	{
		get
		{
			return this.branolix_korea_naver_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_korea_naver_bundleVersionCode != value)
			{
				this.branolix_korea_naver_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_Korea_Naver_Smcs_Naver
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_naver_smcs_naver);
		}
	}

	public string Branolix_Korea_Naver_Smcs_Naver_Test
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_naver_smcs_naver_Test);
		}
	}

	public string Branolix_Korea_Naver_Smcs_Kakao
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_naver_smcs_kakao);
		}
	}

	public string Branolix_Korea_Naver_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_korea_naver_manifest);
		}
	}

	public string Branolix_Korea_Tstore_BundleIdentifier
	{
		get
		{
			return this.branolix_korea_tstore_bundleIdentifier;
		}
	}

	public string Branolix_Korea_Tstore_BundleVersionName
	{
		get
		{
			return this.branolix_korea_tstore_bundleVersionName;
		}
		set
		{
			if (this.branolix_korea_tstore_bundleVersionName != value)
			{
				this.branolix_korea_tstore_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public int Branolix_Korea_Tstore_BundleVersionCode
	{
		get
		{
			return this.branolix_korea_tstore_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_korea_tstore_bundleVersionCode != value)
			{
				this.branolix_korea_tstore_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_Korea_Tstore_Smcs_Naver
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_tstore_smcs_naver);
		}
	}

	public string Branolix_Korea_Tstore_Smcs_Naver_Test
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_tstore_smcs_naver_Test);
		}
	}

	public string Branolix_Korea_Tstore_Smcs_Kakao
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_tstore_smcs_kakao);
		}
	}

	public string Branolix_Korea_Tstore_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_korea_tstore_manifest);
		}
	}

	public string Branolix_Korea_Uplus_BundleIdentifier
	{
		get
		{
			return this.branolix_korea_uplus_bundleIdentifier;
		}
	}

	public string Branolix_Korea_Uplus_BundleVersionName
	{
		get
		{
			return this.branolix_korea_uplus_bundleVersionName;
		}
		set
		{
			if (this.branolix_korea_uplus_bundleVersionName != value)
			{
				this.branolix_korea_uplus_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public int Branolix_Korea_Uplus_BundleVersionCode
	{
		get
		{
			return this.branolix_korea_uplus_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_korea_uplus_bundleVersionCode != value)
			{
				this.branolix_korea_uplus_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_Korea_Uplus_Smcs_Naver
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_uplus_smcs_naver);
		}
	}

	public string Branolix_Korea_Uplus_Smcs_Naver_Test
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_uplus_smcs_naver_Test);
		}
	}

	public string Branolix_Korea_Uplus_Smcs_Kakao
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_uplus_smcs_kakao);
		}
	}

	public string Branolix_Korea_Uplus_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_korea_uplus_manifest);
		}
	}

	public string Branolix_Korea_Olleh_BundleIdentifier
	{
		get
		{
			return this.branolix_korea_olleh_bundleIdentifier;
		}
	}

	public string Branolix_Korea_Olleh_BundleVersionName
	{
		get
		{
			return this.branolix_korea_olleh_bundleVersionName;
		}
		set
		{
			if (this.branolix_korea_olleh_bundleVersionName != value)
			{
				this.branolix_korea_olleh_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public int Branolix_Korea_Olleh_BundleVersionCode
	{
		get
		{
			return this.branolix_korea_olleh_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_korea_olleh_bundleVersionCode != value)
			{
				this.branolix_korea_olleh_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_Korea_Olleh_Smcs_Naver
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_olleh_smcs_naver);
		}
	}

	public string Branolix_Korea_Olleh_Smcs_Naver_Test
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_olleh_smcs_naver_Test);
		}
	}

	public string Branolix_Korea_Olleh_Smcs_Kakao
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_korea_olleh_smcs_kakao);
		}
	}

	public string Branolix_Korea_Olleh_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_korea_olleh_manifest);
		}
	}

	/// <summary>
	/// GAT iOS uses two response files, alpha and normal, and a push plist, but has no manifest or
	/// SDK folder.
	/// </summary>
	public string Branolix_GAT_IOS_BundleIdentifier
	{
		get
		{
			return this.branolix_gat_ios_bundleIdentifier;
		}
	}

	public string Branolix_GAT_IOS_BundleVersionName
	{
		get
		{
			return this.branolix_gat_ios_bundleVersionName;
		}
		set
		{
			if (this.branolix_gat_ios_bundleVersionName != value)
			{
				this.branolix_gat_ios_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_GAT_IOS_Smcs
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_gat_ios_smcs);
		}
	}

	public string Branolix_GAT_IOS_Smcs_Alpha
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_gat_ios_smcs_alpha);
		}
	}

	public string Branolix_GAT_IOS_PushPlist
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.PushPlistRootPath, this.branolix_gat_ios_pushPlist);
		}
	}

	public string Branolix_GAT_Google_BundleIdentifier
	{
		get
		{
			return this.branolix_gat_google_bundleIdentifier;
		}
	}

	public string Branolix_GAT_Google_BundleVersionName
	{
		get
		{
			return this.branolix_gat_google_bundleVersionName;
		}
		set
		{
			if (this.branolix_gat_google_bundleVersionName != value)
			{
				this.branolix_gat_google_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public int Branolix_GAT_Google_BundleVersionCode
	{
		get
		{
			return this.branolix_gat_google_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_gat_google_bundleVersionCode != value)
			{
				this.branolix_gat_google_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_GAT_Google_Smcs
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_gat_google_smcs);
		}
	}

	public string Branolix_GAT_Google_Smcs_Alpha
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_gat_google_smcs_alpha);
		}
	}

	public string Branolix_GAT_Google_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_gat_google_manifest);
		}
	}

	/// <summary>
	/// SDK folder for GAT Google Play, returned by GetSdkPath for Branolix_GAT_Google.
	/// </summary>
	public string Branolix_gat_google_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.branolix_gat_google_sdk_path;
		}
	}

	/// <summary>
	/// MyCard properties mirror the GAT Google Play block: identifier, version, guarded code, two
	/// response files, manifest and SDK folder.
	/// </summary>
	public string Branolix_GAT_MyCard_BundleIdentifier
	{
		get
		{
			return this.branolix_gat_mycard_bundleIdentifier;
		}
	}

	public string Branolix_GAT_MyCard_BundleVersionName
	{
		get
		{
			return this.branolix_gat_mycard_bundleVersionName;
		}
		set
		{
			if (this.branolix_gat_mycard_bundleVersionName != value)
			{
				this.branolix_gat_mycard_bundleVersionName = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public int Branolix_GAT_MyCard_BundleVersionCode
	{
		get
		{
			return this.branolix_gat_mycard_bundleVersionCode;
		}
		set
		{
			if (value > 0 && this.branolix_gat_mycard_bundleVersionCode != value)
			{
				this.branolix_gat_mycard_bundleVersionCode = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	public string Branolix_GAT_MyCard_Smcs
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_gat_mycard_smcs);
		}
	}

	public string Branolix_GAT_MyCard_Smcs_Alpha
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.SmcsRootPath, this.branolix_gat_mycard_smcs_alpha);
		}
	}

	public string Branolix_GAT_MyCard_Manifest
	{
		get
		{
			return Path.Combine(BuildSettings.Instance.ManifestRootPath, this.branolix_gat_mycard_manifest);
		}
	}

	public string Branolix_gat_mycard_sdk_path
	{
		get
		{
			return BuildSettings.Instance.AndroidPluginSdkRoot + this.branolix_gat_mycard_sdk_path;
		}
	}

	/// <summary>
	/// Edition value for MyCard with the change-only setter; GetSmcs takes its GAT edition from an
	/// argument instead of reading this.
	/// </summary>
	public BuildSettings.SmcsEdition_BranoLix_GAT Branolix_GAT_MyCard_Smcs_Test
	{
		get
		{
			return this.branolix_gat_mycard_smcs_test;
		}
		set
		{
			if (this.branolix_gat_mycard_smcs_test != value)
			{
				this.branolix_gat_mycard_smcs_test = value;
				BuildSettings.DirtyEditor();
			}
		}
	}

	private static void DirtyEditor()
	{
	}

	/// <summary>
	/// Fills the Walnut and Korea arguments with fixed values. GetSmcs reads only the edition that
	/// matches the package version, so these values are ignored for GAT versions.
	/// </summary>
	public string GetSmcs_BranoLix_GAT(BuildSettings.PackageVersion version, BuildSettings.SmcsEdition_BranoLix_GAT smcsEdition)
	{
		return this.GetSmcs(version, BuildSettings.SmcsEdition_Walnut.TEST_EDITION_1, BuildSettings.SmcsEdition_BranoLix_Korea.Naver, smcsEdition);
	}

	/// <summary>
	/// Same approach for Korea: the Walnut and GAT arguments are placeholders and the GAT value
	/// Normal is never read on a Korea branch.
	/// </summary>
	public string GetSmcs_BranoLix_Korea(BuildSettings.PackageVersion version, BuildSettings.SmcsEdition_BranoLix_Korea smcsEdition)
	{
		return this.GetSmcs(version, BuildSettings.SmcsEdition_Walnut.TEST_EDITION_1, smcsEdition, BuildSettings.SmcsEdition_BranoLix_GAT.Normal);
	}

	/// <summary>
	/// Same approach for Walnut: only edition_Walnut is read on the Walnut_IOS and Walnut_Android
	/// branches.
	/// </summary>
	public string GetSmcs_Walnut(BuildSettings.PackageVersion version, BuildSettings.SmcsEdition_Walnut smcsEdition)
	{
		return this.GetSmcs(version, smcsEdition, BuildSettings.SmcsEdition_BranoLix_Korea.Naver, BuildSettings.SmcsEdition_BranoLix_GAT.Normal);
	}

	/// <summary>
	/// Chooses the response file path from the package version first and the matching edition
	/// second. The attributes give the three edition parameters defaults, so callers may pass only
	/// the version. Package versions without a case, such as Walnut_360 or Walnut_Baidu, fall
	/// through and return an empty string.
	/// </summary>
	public string GetSmcs(BuildSettings.PackageVersion version, [DefaultParameterValue(BuildSettings.SmcsEdition_Walnut.TEST_EDITION_1), Optional] BuildSettings.SmcsEdition_Walnut edition_Walnut, [DefaultParameterValue(BuildSettings.SmcsEdition_BranoLix_Korea.Naver), Optional] BuildSettings.SmcsEdition_BranoLix_Korea edition_Branolix_Korea, [DefaultParameterValue(BuildSettings.SmcsEdition_BranoLix_GAT.Normal), Optional] BuildSettings.SmcsEdition_BranoLix_GAT edition_Branolix_GAT)
	{
		// Empty string is the result for any version and edition pair that no branch matches.
		string result = string.Empty;
		switch (version)
		{
		// Only the two test editions are mapped for iOS; a channel edition such as China_360
		// leaves the result empty.
		case BuildSettings.PackageVersion.Walnut_IOS:
			if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.TEST_EDITION_1)
			{
				result = BuildSettings.Instance.Walnut_IOS_Smcs_Test_1;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.TEST_EDITION_2)
			{
				result = BuildSettings.Instance.Walnut_IOS_Smcs_Test_2;
			}
			break;
		// All Chinese channel response files are selected under Walnut_Android. For example,
		// version Walnut_Android with China_UC gives SmcsRootPath/smcs_Walnut_China_UC.rsp.
		case BuildSettings.PackageVersion.Walnut_Android:
			if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.TEST_EDITION_1)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_Test_1;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.TEST_EDITION_2)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_Test_2;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_360)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_china_360;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_XiaoMi)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_china_XiaoMi;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_Baidu)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_Baidu;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_Wdj)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_Wdj;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_UC)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_UC;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_Tencent)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_Tencent;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_Lenovo)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_Lenovo;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_LJ)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_LJ;
			}
			else if (edition_Walnut == BuildSettings.SmcsEdition_Walnut.China_Facebook)
			{
				result = BuildSettings.Instance.Walnut_Android_Smcs_China_Facebook;
			}
			break;
		// Korea versions read only edition_Branolix_Korea. Naver and Kakao pick the matching login
		// file.
		case BuildSettings.PackageVersion.Branolix_Korea_IOS:
			if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver)
			{
				result = BuildSettings.Instance.Branolix_Korea_IOS_Smcs_Naver;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Kakao)
			{
				result = BuildSettings.Instance.Branolix_Korea_IOS_Smcs_Kakao;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver_Email)
			{
				// Naver_Email maps to the Naver test response file; the same mapping repeats for
				// each Korea store below.
				result = BuildSettings.Instance.Branolix_Korea_IOS_Smcs_Naver_Test;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Google:
			if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver)
			{
				result = BuildSettings.Instance.Branolix_Korea_Google_Smcs_Naver;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Kakao)
			{
				result = BuildSettings.Instance.Branolix_Korea_Google_Smcs_Kakao;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver_Email)
			{
				result = BuildSettings.Instance.Branolix_Korea_Google_Smcs_Naver_Test;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Naver:
			if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver)
			{
				result = BuildSettings.Instance.Branolix_Korea_Naver_Smcs_Naver;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Kakao)
			{
				result = BuildSettings.Instance.Branolix_Korea_Naver_Smcs_Kakao;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver_Email)
			{
				result = BuildSettings.Instance.Branolix_Korea_Naver_Smcs_Naver_Test;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Tstore:
			if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver)
			{
				result = BuildSettings.Instance.Branolix_Korea_Tstore_Smcs_Naver;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Kakao)
			{
				result = BuildSettings.Instance.Branolix_Korea_Tstore_Smcs_Kakao;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver_Email)
			{
				result = BuildSettings.Instance.Branolix_Korea_Tstore_Smcs_Naver_Test;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Uplus:
			if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver)
			{
				result = BuildSettings.Instance.Branolix_Korea_Uplus_Smcs_Naver;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Kakao)
			{
				result = BuildSettings.Instance.Branolix_Korea_Uplus_Smcs_Kakao;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver_Email)
			{
				result = BuildSettings.Instance.Branolix_Korea_Uplus_Smcs_Naver_Test;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Olleh:
			if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver)
			{
				result = BuildSettings.Instance.Branolix_Korea_Olleh_Smcs_Naver;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Kakao)
			{
				result = BuildSettings.Instance.Branolix_Korea_Olleh_Smcs_Kakao;
			}
			else if (edition_Branolix_Korea == BuildSettings.SmcsEdition_BranoLix_Korea.Naver_Email)
			{
				result = BuildSettings.Instance.Branolix_Korea_Olleh_Smcs_Naver_Test;
			}
			break;
		// GAT versions read only edition_Branolix_GAT. Alpha selects the alpha file and Normal
		// selects the plain one.
		case BuildSettings.PackageVersion.Branolix_GAT_IOS:
			if (edition_Branolix_GAT == BuildSettings.SmcsEdition_BranoLix_GAT.Alpha)
			{
				result = BuildSettings.Instance.Branolix_GAT_IOS_Smcs_Alpha;
			}
			else if (edition_Branolix_GAT == BuildSettings.SmcsEdition_BranoLix_GAT.Normal)
			{
				result = BuildSettings.Instance.Branolix_GAT_IOS_Smcs;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_Google:
			if (edition_Branolix_GAT == BuildSettings.SmcsEdition_BranoLix_GAT.Alpha)
			{
				result = BuildSettings.Instance.Branolix_GAT_Google_Smcs_Alpha;
			}
			else if (edition_Branolix_GAT == BuildSettings.SmcsEdition_BranoLix_GAT.Normal)
			{
				result = BuildSettings.Instance.Branolix_GAT_Google_Smcs;
			}
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_MyCard:
			if (edition_Branolix_GAT == BuildSettings.SmcsEdition_BranoLix_GAT.Alpha)
			{
				result = BuildSettings.Instance.Branolix_GAT_MyCard_Smcs_Alpha;
			}
			else if (edition_Branolix_GAT == BuildSettings.SmcsEdition_BranoLix_GAT.Normal)
			{
				result = BuildSettings.Instance.Branolix_GAT_MyCard_Smcs;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Only the three iOS package versions have a push plist; every other version, Android ones
	/// included, returns an empty string.
	/// </summary>
	public string GetPushPlist(BuildSettings.PackageVersion version)
	{
		string result = string.Empty;
		switch (version)
		{
		case BuildSettings.PackageVersion.Walnut_IOS:
			result = BuildSettings.Instance.Walnut_IOS_PushPlist;
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_IOS:
			result = BuildSettings.Instance.Branolix_Korea_IOS_PushPlist;
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_IOS:
			result = BuildSettings.Instance.Branolix_GAT_IOS_PushPlist;
			break;
		}
		return result;
	}

	/// <summary>
	/// Maps a package version to an absolute splash path built by the splash properties. Korea
	/// versions and Walnut_360_Test have no case and return an empty string.
	/// </summary>
	public string GetSplash(BuildSettings.PackageVersion version)
	{
		string result = string.Empty;
		string dataPath = Application.dataPath;
		switch (version)
		{
		case BuildSettings.PackageVersion.Walnut_IOS:
			result = this.Walnut_ios_splash;
			break;
		case BuildSettings.PackageVersion.Walnut_Android:
			result = this.Walnut_android_splash;
			break;
		// All three GAT versions share one splash image.
		case BuildSettings.PackageVersion.Branolix_GAT_IOS:
		case BuildSettings.PackageVersion.Branolix_GAT_Google:
		case BuildSettings.PackageVersion.Branolix_GAT_MyCard:
			result = this.Walnut_smart_splash;
			break;
		case BuildSettings.PackageVersion.Walnut_360:
			result = this.Walnut_360_splash;
			break;
		case BuildSettings.PackageVersion.Walnut_XiaoMi:
			result = this.Walnut_XiaoMi_splash;
			break;
		case BuildSettings.PackageVersion.Walnut_Baidu:
			result = this.Walnut_Baidu_Splash;
			break;
		case BuildSettings.PackageVersion.Walnut_UC:
			result = this.Walnut_UC_Splash;
			break;
		case BuildSettings.PackageVersion.Walnut_Wdj:
			result = this.Walnut_Wdj_Splash;
			break;
		case BuildSettings.PackageVersion.Walnut_Tencent:
			result = this.Walnut_Tencent_Splash;
			break;
		case BuildSettings.PackageVersion.Walnut_Lenovo:
			result = this.Walnut_Lenovo_Splash;
			break;
		// LJ and LJ_TX share the LJ splash.
		case BuildSettings.PackageVersion.Walnut_LJ:
		case BuildSettings.PackageVersion.Walnut_LJ_TX:
			result = this.Walnut_LJ_Splash;
			break;
		case BuildSettings.PackageVersion.Walnut_Facebook:
			result = this.Walnut_Facebook_Splash;
			break;
		}
		return result;
	}

	/// <summary>
	/// Maps Android package versions to a manifest under ManifestRootPath. iOS versions and the
	/// Walnut channel versions other than Walnut_Android have no case and return an empty string.
	/// </summary>
	public string GetManifest(BuildSettings.PackageVersion version)
	{
		string result = string.Empty;
		switch (version)
		{
		case BuildSettings.PackageVersion.Walnut_Android:
			result = BuildSettings.Instance.Walnut_Android_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Google:
			result = BuildSettings.Instance.Branolix_Korea_Google_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Naver:
			result = BuildSettings.Instance.Branolix_Korea_Naver_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Tstore:
			result = BuildSettings.Instance.Branolix_Korea_Tstore_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Uplus:
			result = BuildSettings.Instance.Branolix_Korea_Uplus_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_Korea_Olleh:
			result = BuildSettings.Instance.Branolix_Korea_Olleh_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_Google:
			result = BuildSettings.Instance.Branolix_GAT_Google_Manifest;
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_MyCard:
			result = BuildSettings.Instance.Branolix_GAT_MyCard_Manifest;
			break;
		}
		return result;
	}

	/// <summary>
	/// Maps a package version to its SDK folder under AndroidPluginSdkRoot. Korea versions and iOS
	/// versions have no case and return an empty string.
	/// </summary>
	public string GetSdkPath(BuildSettings.PackageVersion version)
	{
		// Writes the enum name, for example Walnut_360, to the Unity console on every call.
		Debug.Log(version.ToString());
		string result = string.Empty;
		switch (version)
		{
		case BuildSettings.PackageVersion.Walnut_Android:
			result = BuildSettings.Instance.Walnut_android_sdk_path;
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_Google:
			result = BuildSettings.Instance.Branolix_gat_google_sdk_path;
			break;
		case BuildSettings.PackageVersion.Branolix_GAT_MyCard:
			result = BuildSettings.Instance.Branolix_gat_mycard_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_360:
			result = BuildSettings.Instance.Walnut_360_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_360_Test:
			result = BuildSettings.Instance.Walnut_360_Test_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_XiaoMi:
			result = BuildSettings.Instance.Walnut_XiaoMi_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_Baidu:
			result = BuildSettings.Instance.Walnut_Baidu_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_Wdj:
			result = BuildSettings.Instance.Walnut_Wdj_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_UC:
			result = BuildSettings.Instance.Walnut_UC_Sdk_Path;
			break;
		case BuildSettings.PackageVersion.Walnut_Tencent:
			result = BuildSettings.Instance.Walnut_Tencent_sdk_path;
			break;
		case BuildSettings.PackageVersion.Walnut_Lenovo:
			result = BuildSettings.Instance.Walnut_Lenovo_Sdk_Path;
			break;
		case BuildSettings.PackageVersion.Walnut_LJ:
			result = BuildSettings.Instance.Walnut_LJ_Sdk_Path;
			break;
		case BuildSettings.PackageVersion.Walnut_LJ_TX:
			result = BuildSettings.Instance.Walnut_LJ_TX_Sdk_Path;
			break;
		case BuildSettings.PackageVersion.Walnut_Facebook:
			result = BuildSettings.Instance.Walnut_Facebook_Sdk_Path;
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns the project-relative font path, or an empty string for a FontType with no case.
	/// </summary>
	public string GetFont(BuildSettings.FontType fontType)
	{
		string result = string.Empty;
		switch (fontType)
		{
		case BuildSettings.FontType.FangZhengZhengCuHei:
			result = BuildSettings.Instance.Font_FangZhengZhengCuHei;
			break;
		case BuildSettings.FontType.FangZhengCuYuanTaiwan:
			result = BuildSettings.Instance.Font_FangZhengCuYuanTaiwan;
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds one path per entry of icons_ios under the chosen root, keeping array order. For
	/// Branolix_Korea the first entry is Assets/Artwork/Logo/Icon_BranoLix/152.png. An unhandled
	/// value returns an empty list, not null.
	/// </summary>
	public List<string> GetIconsIOS(BuildSettings.IconType_IOS iconType)
	{
		List<string> list = new List<string>();
		switch (iconType)
		{
		case BuildSettings.IconType_IOS.Walnut:
		{
			for (int i = 0; i < this.icons_ios.Length; i++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Default, this.icons_ios[i]));
			}
			break;
		}
		case BuildSettings.IconType_IOS.Branolix_Korea:
		{
			for (int j = 0; j < this.icons_ios.Length; j++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Branolix_Korea, this.icons_ios[j]));
			}
			break;
		}
		case BuildSettings.IconType_IOS.Branolix_GAT:
		{
			for (int k = 0; k < this.icons_ios.Length; k++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Branolix_GAT, this.icons_ios[k]));
			}
			break;
		}
		}
		return list;
	}

	/// <summary>
	/// Same construction for Android with five entries. Walnut_UC and Walnut_Lenovo have their own
	/// roots, so the Android set list is longer than the iOS one.
	/// </summary>
	public List<string> GetIconsAndroid(BuildSettings.IconType_Android iconType)
	{
		List<string> list = new List<string>();
		switch (iconType)
		{
		case BuildSettings.IconType_Android.Walnut:
		{
			for (int i = 0; i < this.icons_android.Length; i++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Default, this.icons_android[i]));
			}
			break;
		}
		case BuildSettings.IconType_Android.Branolix_Korea:
		{
			for (int j = 0; j < this.icons_android.Length; j++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Branolix_Korea, this.icons_android[j]));
			}
			break;
		}
		case BuildSettings.IconType_Android.Branolix_GAT:
		{
			for (int k = 0; k < this.icons_android.Length; k++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Branolix_GAT, this.icons_android[k]));
			}
			break;
		}
		// The UC set uses the same five file names under its own folder, for example
		// Assets/Artwork/Logo/Icon_Uc/144.png.
		case BuildSettings.IconType_Android.Walnut_UC:
		{
			for (int l = 0; l < this.icons_android.Length; l++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Walnut_UC, this.icons_android[l]));
			}
			break;
		}
		case BuildSettings.IconType_Android.Walnut_Lenovo:
		{
			for (int m = 0; m < this.icons_android.Length; m++)
			{
				list.Add(Path.Combine(BuildSettings.Instance.IconRootPath_Walnut_Lenovo, this.icons_android[m]));
			}
			break;
		}
		}
		return list;
	}

	/// <summary>
	/// Returns the serialized display name for the given type; an unknown value returns an empty
	/// string.
	/// </summary>
	public string GetName(BuildSettings.NameType nameType)
	{
		string result = string.Empty;
		switch (nameType)
		{
		case BuildSettings.NameType.Walnut_English:
			result = this.name_walnut_english;
			break;
		case BuildSettings.NameType.Branolix_English:
			result = this.name_branolix_english;
			break;
		case BuildSettings.NameType.Branolix_Korean:
			result = this.name_branolix_korean;
			break;
		case BuildSettings.NameType.Branolix_Chinese_Traditional:
			result = this.name_branolix_chinese_traditional;
			break;
		case BuildSettings.NameType.Walnut_China:
			result = this.name_walnut_chinese;
			break;
		}
		return result;
	}

	/// <summary>
	/// Unity stores serialized enums as their integer values, so inserting or reordering members
	/// changes which option a saved asset resolves to. The same applies to every enum below that
	/// backs a serialized field.
	/// </summary>
	public enum IconType_Android
	{
		Walnut,
		Branolix_Korea,
		Branolix_GAT,
		Walnut_UC,
		Walnut_Lenovo
	}

	public enum IconType_IOS
	{
		Walnut,
		Branolix_Korea,
		Branolix_GAT
	}

	/// <summary>
	/// Order matters for the stored default_nameType; Walnut_China is value 4.
	/// </summary>
	public enum NameType
	{
		Walnut_English,
		Branolix_English,
		Branolix_Korean,
		Branolix_Chinese_Traditional,
		Walnut_China
	}

	public enum FontType
	{
		FangZhengZhengCuHei,
		FangZhengCuYuanTaiwan
	}

	/// <summary>
	/// Backs default_exportType. Value 0, Apk, is what a fresh object starts with.
	/// </summary>
	public enum ExportType
	{
		Apk,
		Obb,
		Eclipse
	}

	/// <summary>
	/// Walnut_IOS uses only the two test editions; Walnut_Android uses all of them.
	/// </summary>
	public enum SmcsEdition_Walnut
	{
		TEST_EDITION_1,
		TEST_EDITION_2,
		China_360,
		China_XiaoMi,
		China_Baidu,
		China_Wdj,
		China_UC,
		China_Tencent,
		China_Lenovo,
		China_LJ,
		China_Facebook
	}

	/// <summary>
	/// Naver_Email selects the Naver test response files in GetSmcs.
	/// </summary>
	public enum SmcsEdition_BranoLix_Korea
	{
		Naver,
		Naver_Email,
		Kakao
	}

	/// <summary>
	/// Alpha is value 0, which is why the GAT edition fields initialize to Normal explicitly.
	/// </summary>
	public enum SmcsEdition_BranoLix_GAT
	{
		Alpha,
		Normal
	}

	/// <summary>
	/// Members are not grouped by product line, so switches list them out of order. Several values,
	/// for example Walnut_360_Test, have cases in only some of the Get methods and yield empty
	/// strings in the rest.
	/// </summary>
	public enum PackageVersion
	{
		Walnut_IOS,
		Walnut_Android,
		Walnut_360,
		Walnut_360_Test,
		Walnut_XiaoMi,
		Walnut_Baidu,
		Branolix_Korea_IOS,
		Branolix_Korea_Google,
		Branolix_Korea_Naver,
		Branolix_Korea_Tstore,
		Branolix_Korea_Uplus,
		Branolix_Korea_Olleh,
		Branolix_GAT_IOS,
		Branolix_GAT_Google,
		Branolix_GAT_MyCard,
		Walnut_Wdj,
		Walnut_UC,
		Walnut_Tencent,
		Walnut_Lenovo,
		Walnut_LJ,
		Walnut_LJ_TX,
		Walnut_Facebook
	}
}
