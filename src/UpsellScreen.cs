/*
 * Shows the paywall GUI and turns store results into a scene change. Configure sets the static
 * success and failure scenes and the option flags that must all be true to leave. Awake lets only
 * the first eligible screen stay enabled, and Start points the active store's purchase and restore
 * callbacks at it. Each frame OnGUI picks the debug, waiting or purchase layout from the store
 * state, and a successful purchase or restore exits to the success scene only once every exit
 * requirement holds.
 */
using System;
using UnityEngine;


/// <summary>
/// Displays a shop gui and states machine to handle game-states after store calls are resolved.
/// </summary>
[AddComponentMenu("Utilities/Upsell Screen")]
public class UpsellScreen : MonoBehaviour
{
	// Public static
	public static string SuccessSceneName { get; protected set; }
	public static string FailureSceneName { get; protected set; }
	public static OptionBool[] ExitRequirements { get; protected set; }
	public static string SceneName
	{ get { return kSceneName; } }
	
	/// <summary>
	/// Passing no requirements stores an empty array, which every check treats as met; before
	/// Configure is called the property is null, which is also treated as met.
	/// </summary>
	public static void Configure(string successScene, string failureScene, params OptionBool[] requirements)
	{
		UpsellScreen.SuccessSceneName = successScene;
		UpsellScreen.FailureSceneName = failureScene;
		ExitRequirements = requirements;
	}

	// Public members
	public void OnPurchaseCompleted(Store.PurchaseState state, string message)
	{
		// A success exits only when the purchase has satisfied every exit requirement; otherwise
		// the confirmation text stays on screen. Failures and cancellations show the store's
		// message, which is null on cancel and so clears the label.
		if (state == Store.PurchaseState.Successful)
		{
			if (ExitRequirementsMet)
			{
				m_message = null;
				ExitSuccess();
			}
			else
				m_message = LocalText.Get(kPurchaseSuccess);
		}
		else
		{
			m_message = message;
		}
	}

	/// <summary>
	/// A restore that leaves any exit requirement unset keeps the player on this screen with an
	/// explanation.
	/// </summary>
	public void OnRestoreTransactionsCompleted()
	{
		if (ExitRequirementsMet)
		{
			m_message = null;
			ExitSuccess();
		}
		else
			m_message = LocalText.Get(kRestoredTransactionsDidNotEntitle);
	}

	// String constants
	[Localizable] public const string kWaitingForStore = "Waiting for Store...";
	[Localizable] public const string kStoreUnreachableError = "Unable to purchase. Make sure your internet connection is active and that you have permission to make in-app purchases.";
	[Localizable] public const string kPurchaseSuccess = "Purchase completed.";
	[Localizable] public const string kRestoredTransactionsDidNotEntitle = "Your past purchases do not include these items.";
	[Localizable] public const string kNotYet = "Not yet";
	[Localizable] public const string kPurchaseNow = "Purchase Now";

	[Localizable] public const string kBackToTitle = "Back to Title";
	[Localizable] public const string kAlreadyPaid = "Already Paid?";

	// Properties
	public UpsellScreenRects m_rects;
	public OptionBool[] m_prohibitors = new OptionBool[0];
	public OptionBool[] m_requirements = new OptionBool[0];
	public OptionBool[] m_provides = new OptionBool[0];
	public GUISkin m_guiSkin;
	public Texture m_waitIcon;

	// State
	protected static UpsellScreen m_activeScreen;
	protected bool m_hideGUI;
	protected string m_message;


	// Mono methods
	protected void Awake()
	{
		//Can't activate if not allowed
		if ((ExitRequirements == null || Array.TrueForAll(ExitRequirements, x=>Array.Exists(m_provides, y=>y == x))) &&
			!Array.Exists(m_prohibitors, x=>x.Value) && Array.TrueForAll(m_requirements, x=>x.Value))
		{
			// Reaching here means every configured exit requirement is among m_provides, no
			// prohibitor is set and every requirement is set.
			if (m_activeScreen == null)
			{
				m_activeScreen = this;
			}
			else
			{
				Debug.LogError("Attempted to activate " +name +" while " +m_activeScreen.name +" was already active");
				gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	protected bool ExitRequirementsMet
	{
		get { return ExitRequirements == null || Array.TrueForAll(ExitRequirements, x=>x.Value); }
	}

	protected void Start()
	{
		Debug.Log(name +" became active shop");
		
		if (Store.ActiveStore)
		{
			// Assigning replaces any earlier handlers, so the store reports only to this screen.
			Store.ActiveStore.PurchaseCallback = OnPurchaseCompleted;
			Store.ActiveStore.RestoreTransactionsCallback = OnRestoreTransactionsCompleted;
		}
	}
	
	protected void ExitSuccess()
	{
		// Ignored while a skippable lockout is held, as during a scene fade, so a second result
		// can't start another load.
		if (SkippableLockout.Active)
		{
			return;
		}
		
		m_hideGUI = true;
		SceneLoader.LoadSceneThroughBlack(UpsellScreen.SuccessSceneName);
	}
	
	protected void ExitFailure()
	{
		if (SkippableLockout.Active)
		{
			return;
		}
		
		m_hideGUI = true;
		SceneLoader.LoadSceneThroughBlack(UpsellScreen.FailureSceneName);
	}
	
	protected void OnGUI()
	{
		GUI.skin = m_guiSkin;
		GUI.matrix = SystemGUI.AdjustedMatrix;
		
		// Once an exit has started, nothing more is drawn while the scene fades out.
		if (m_hideGUI)
		{
			return;
		}
		
		if (m_debugGUI)
		{
			DebugGUI();
		}
		else if (!Store.ActiveStore || Store.ActiveStore.State == Store.StoreState.Unavailable)
		{
			// An absent or unavailable store overwrites any message with the connectivity error
			// but still draws the purchase buttons.
			m_message = LocalText.Get(kStoreUnreachableError);
			CanPurchaseGUI();
		}
		else if (Store.ActiveStore.State == Store.StoreState.Waiting)
		{
			WaitingGUI();
		}
		else
		{
			CanPurchaseGUI();
		}

	}
	

	protected void WaitingGUI()
	{
		GUI.Label(m_rects.statusTextRect.rect, LocalText.Get(kWaitingForStore), m_rects.statusTextRect.style);
		Rect r = m_rects.waitIconRect;
		
		// Spins the icon about its centre, mapped through the GUI matrix, at 300 degrees per
		// second.
		GUIUtility.RotateAroundPivot(-Time.time * 300.0f , GUI.matrix*new Vector2(r.x +r.width/2, r.y +r.height/2));
		r = new Rect(m_rects.waitIconRect);
		// Shrinks the icon along one axis to undo the resolution ratio and recentres it; for a
		// ratio of 1 by 2, height halves and y moves down by a quarter of the original height.
		if (SystemGUI.ResolutionRatio.x < SystemGUI.ResolutionRatio.y)
		{
			r.height *= SystemGUI.ResolutionRatio.x / SystemGUI.ResolutionRatio.y;
			r.y += (m_rects.waitIconRect.height - r.height) / 2;
		}
		else
		{
			r.width *= SystemGUI.ResolutionRatio.y / SystemGUI.ResolutionRatio.x;
			r.x += (m_rects.waitIconRect.width - r.width) / 2;
		}
		GUI.DrawTexture(r, m_waitIcon);
	}
	
	protected void CanPurchaseGUI()
	{
		for (int i =0; i < m_rects.productRects.Length; i++)
		{
			UpsellScreenRects.ProductRect pr = m_rects.productRects[i];
			if (GUI.Button(pr.rect, LocalText.Get(kPurchaseNow), pr.style))
			{
				Debug.Log("Contacting Store=" + StoreSettings.ActiveStoreKind + " for purchase...");
				// A button with no product assigned only logs an error.
				if (pr.product != null)
				{
					pr.product.Purchase();
				}
				else
				{
					Debug.LogError("No product associated with purchase button " + i);
				}
			}
		}
		if (GUI.Button(m_rects.notNowRect.rect, LocalText.Get(kNotYet), m_rects.notNowRect.style))
		{
			Debug.Log(kNotYet);
			ExitFailure();
		}
		if (m_message != null)
			GUI.Label(m_rects.statusTextRect.rect, m_message, m_rects.statusTextRect.style);
		
		// The button is evaluated before the store check, so it is still drawn when there is no
		// store.
		if (GUI.Button(m_rects.alreadyPaidRect.rect, LocalText.Get(kAlreadyPaid), m_rects.alreadyPaidRect.style) && Store.ActiveStore)
		{
			Store.ActiveStore.RestoreTransactions();
		}
	}

	protected void DebugGUI()
	{
		for (int i =0; i < m_rects.productRects.Length; i++)
		{
			UpsellScreenRects.ProductRect pr = m_rects.productRects[i];
			// The debug layout draws every control and the wait icon together; product buttons
			// only log the product name, and nothing here calls the store.
			if (GUI.Button(pr.rect, "", pr.style))
			{
				if (pr.product != null)
				{
					Debug.Log("Purchase " +pr.product.name);
				}
				else
				{
					Debug.LogError("No product associated with purchase button " + i);
				}
			}
		}
		GUI.Button(m_rects.notNowRect.rect, LocalText.Get(kNotYet), m_rects.notNowRect.style);
		GUI.Button(m_rects.alreadyPaidRect.rect, LocalText.Get(kAlreadyPaid), m_rects.alreadyPaidRect.style);
		GUI.Label(m_rects.statusTextRect.rect, LocalText.Get(kStoreUnreachableError), m_rects.statusTextRect.style);

		Rect r = m_rects.waitIconRect;
		GUIUtility.RotateAroundPivot(-Time.time * 300.0f , GUI.matrix*new Vector2(r.x +r.width/2, r.y +r.height/2));
		r = new Rect(m_rects.waitIconRect);
		if (SystemGUI.ResolutionRatio.x < SystemGUI.ResolutionRatio.y)
		{
			r.height *= SystemGUI.ResolutionRatio.x / SystemGUI.ResolutionRatio.y;
			r.y += (m_rects.waitIconRect.height - r.height) / 2;
		}
		else
		{
			r.width *= SystemGUI.ResolutionRatio.y / SystemGUI.ResolutionRatio.x;
			r.x += (m_rects.waitIconRect.width - r.width) / 2;
		}
		GUI.DrawTexture(r, m_waitIcon);
	}

	[SerializeField] protected bool m_debugGUI;

	public const string kSceneName = "Paywall";

}
