// Stand-in for the Google Play in-app billing plug-in's event receiver (GoogleIABManager): raises
// the answers that GoogleIAB posted, one frame later, from its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager s_instance;
	static readonly Queue<Action> s_answers = new Queue<Action>();

	internal static void Post(Action answer)
	{
		if (s_instance == null)
		{
			var go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<GoogleIABManager>();
		}
		s_answers.Enqueue(answer);
	}

	internal static void Raise(Action e)
	{
		if (e != null) e();
	}

	void Update()
	{
		// Only the answers queued before this Update runs are raised now; an answer posted by a
		// handler while they run waits for the next frame.
		for (int count = s_answers.Count; count > 0; count--)
		{
			s_answers.Dequeue()();
		}
	}
}
