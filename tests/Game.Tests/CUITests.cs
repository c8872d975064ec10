using UnityEngine;
using Xunit;

// Issue 25: the screens' common UI index (CUI), in-process on objects built here.
public class CUITests
{
	private static CUI NewUI()
	{
		return new GameObject("cui_test", typeof(CUI)).GetComponent<CUI>();
	}

	private static GameObject AddRoot(CUI pUI, string strName, params System.Type[] types)
	{
		GameObject go = new GameObject(strName, types);
		pUI.AddDynamicUI(go.transform, "none");
		return go;
	}

	// A removed dynamic UI whose root carries a button or a scroll view is destroyed and unindexed,
	// and a button cached from another UI stays.
	[Fact]
	public void RemovesADynamicUIWhoseRootCarriesAButtonOrAScrollView()
	{
		CUI pUI = NewUI();
		GameObject goOther = AddRoot(pUI, "cui_test_other", typeof(UIButton));
		foreach (System.Type type in new System.Type[] { typeof(UIButton), typeof(UIScrollView) })
		{
			GameObject go = AddRoot(pUI, "cui_test_root", typeof(UIPanel), type);
			pUI.EditButtonTrigger("cui_test_other", pUI, "RestPopupUI");

			Assert.True(pUI.RemoveDynamicUI("cui_test_root"));
			EngineLoop.Frame();
			Assert.Null(pUI.GetUI("cui_test_root"));
			Assert.False(go);
			Assert.True(goOther);
		}
		Object.Destroy(pUI.gameObject);
		Object.Destroy(goOther);
		EngineLoop.Frame();
	}

	// Two popups removed from the middle of the stack, then one pushed: each popup keeps the depth
	// band of its stack slot (ten a slot), so none overlaps another.
	[Fact]
	public void PopupsRemovedFromTheMiddleKeepOneDepthBandEach()
	{
		CUI pUI = NewUI();
		UIPanel[] panels = new UIPanel[5];
		for (int i = 0; i < panels.Length; ++i)
			panels[i] = AddRoot(pUI, "cui_test_popup" + i, typeof(UIPanel)).GetComponent<UIPanel>();
		for (int i = 0; i < 4; ++i)
			pUI.AddPopupUI("cui_test_popup" + i);

		pUI.RemovePopupUI("cui_test_popup1");
		pUI.RemovePopupUI("cui_test_popup2");
		pUI.AddPopupUI("cui_test_popup4");

		Assert.Equal(new int[] { 10, 20, 30 }, new int[] { panels[0].depth, panels[3].depth, panels[4].depth });
		Object.Destroy(pUI.gameObject);
		for (int i = 0; i < panels.Length; ++i)
			Object.Destroy(panels[i].gameObject);
		EngineLoop.Frame();
	}
}
