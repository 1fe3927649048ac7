using UnityEngine;

public class StoreSettings : BuildSettings<StoreSettings>
{
	public enum StoreKind
	{
		None,
		IOS,
		AndroidGoogle,
		KindleFire
	}

	[SerializeField] protected StoreKind m_activeStore = StoreKind.None;
	public static StoreKind ActiveStoreKind
	{ get { return Instance.m_activeStore; } }

	public enum iOSStoreKind
	{
		Universal,
		iPhone,
		iPad
	}

	[SerializeField] protected iOSStoreKind m_iOSStore = iOSStoreKind.Universal;
	public static iOSStoreKind iOSStore
	{ get { return Instance.m_iOSStore; } }

	protected static StoreKind[] m_android = new StoreKind[] {StoreKind.None, StoreKind.AndroidGoogle, StoreKind.KindleFire};
	protected static StoreKind[] m_ios = new StoreKind[] {StoreKind.None, StoreKind.IOS};
	protected static StoreKind[] m_general = new StoreKind[] {StoreKind.None};

	#if UNITY_EDITOR
	protected void OnValidate()
	{
		#if UNITY_ANDROID
		foreach (var s in m_android)
			if (s == m_activeStore)
				return;
		m_activeStore = StoreKind.AndroidGoogle;
		return;
		#endif
		
		#if UNITY_IPHONE
		foreach (var s in m_ios)
			if (s == m_activeStore)
				return;
		m_activeStore = StoreKind.IOS;
		return;
		#endif
		
		foreach (var s in m_general)
			if (s == m_activeStore)
				return;
		m_activeStore = StoreKind.None;
	}
	#endif
}
