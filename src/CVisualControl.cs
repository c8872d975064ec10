/*
 * Captures the screen, tracks the saved screenshot files, creates popup and dynamic UI objects,
 * and shows or hides character outfit parts on pUI. Screenshot starts CaptureS2 on pUI. CaptureS2
 * waits for the end of the frame, reads the screen into m_texCapture, writes a PNG into the folder
 * returned by CFileControl.GetAndroidFilePath, and appends that path to m_lstScreenshot.
 * GetScreenshotPath and GetScreenshot then return the newest path and texture. Init and OnDestroy
 * delete PNG files in that folder. The equip methods toggle and re-sprite UI elements whose keys
 * are built from a layer name, an optional part number and a character index string, and they
 * apply reverse triggers that show or hide other layers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CVisualControl : CControl
{
	// Texture2D to read and write data to
	private Texture2D m_texCapture;
	/// <summary>
	/// Game time after which Update raises m_bCapture; 0 means no capture is scheduled.
	/// </summary>
	private float m_fCaptureTime = 0f;
	private bool m_bCapture = false;

	/// <summary>
	/// Full paths of the screenshots taken, newest last; GetScreenshotPath and GoPopupScreenShot
	/// read the last entry.
	/// </summary>
	private List<string> m_lstScreenshot = new List<string>();

	/// <summary>
	/// Seven label colours, indexed 0 to 6 in the order SettingDefaultColor adds them.
	/// </summary>
	private List<Color> m_lstColor = new List<Color>();

	//! constructor
	public CVisualControl( EControlID eControlID, float fUpdateTime ) : base( eControlID, fUpdateTime ) { }

	//! 소멸자 - 외부 참조 관리
	public override void OnDestroy()
	{
		// Free memory
		UnityEngine.Object.Destroy( m_texCapture );
		// Free reference
		m_texCapture = null;

		// Files on disk are deleted before the list reference is dropped.
		ClearScreenshot();
		m_lstScreenshot = null;
	}

	/// <summary>
	/// 스크린샷을 모두 삭제
	/// </summary>
	private void ClearScreenshot()
	{
		string path = string.Empty;
		// CaptureS2 writes into the same folder, so this removes those captures too.
		path = CSingleton<CFileControl>.Instance.GetAndroidFilePath();

		DirectoryInfo di = new DirectoryInfo( path );
		if( !di.Exists )
		{
			return;
		}

		FileInfo[] files = di.GetFiles();

		foreach( FileInfo file in files )
		{
			// Contains is case-sensitive, so any extension containing ".png" matches and files
			// ending in ".PNG" are kept.
			if( file.Extension.Contains( ".png" ) )
			{
				file.Delete();
			}
		}
        di = null;
    }

	//! 기본 설정
	public override void Init()
	{
		ClearScreenshot();

		SettingDefaultColor();

		CSingleton<CClient>.Instance.AddControlLoadComplete();
	}

	//! Control 처리 - 로딩 씬에서 불림
	public override void OnLoadControl()
	{
	}

	//! 초당 실행
	public override void Update()
	{
		// 캡쳐할 시간일때
		if( !m_bCapture && m_fCaptureTime != 0f && m_fCaptureTime < Time.time )
		{
			// When the scheduled time passes, m_bCapture is true for one Update call; the else
			// branch clears it on the next call.
			m_fCaptureTime = 0f;
			m_bCapture = true;
		}

		else if( m_bCapture )
		{
			m_bCapture = false;
		}
	}

	//! 강화시 라벨 색.
	private void SettingDefaultColor()
	{
		m_lstColor.Clear();
		m_lstColor.Add( Color.magenta );    // 마젠타
		m_lstColor.Add( Color.cyan );       // 시안        
		m_lstColor.Add( Color.yellow );     // 노랑     
		m_lstColor.Add( Color.white );      // 흰색     
		m_lstColor.Add( Color.blue );       // 파랑     
		m_lstColor.Add( Color.green );      // 초록     
		m_lstColor.Add( Color.red );        // 빨강     
	}

	//! 캡쳐
	private IEnumerator CaptureS2()
	{
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame();

		// The previous capture is destroyed explicitly, because each capture creates a new
		// Texture2D.
		if( m_texCapture != null )
		{
			UnityEngine.Object.Destroy( m_texCapture );
		}

		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 with no mipmaps, so no alpha channel is stored.
		m_texCapture = new Texture2D( width, height, TextureFormat.RGB24, false );

		// Read screen contents into the texture
		m_texCapture.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );
		// Apply pushes the pixels read from the screen into the texture before it is encoded.
		m_texCapture.Apply();

		// Encode texture into PNG
		String strFile = "s" + DateTime.Now.ToString( "yyyyMMddHHmmss" ) + ".png";
		string strPath = string.Empty;
		// File names include the time only to the second, so two captures in the same second write
		// the same file and add the same path twice.
		strPath = CSingleton<CFileControl>.Instance.GetAndroidFilePath();

		byte[] bytes = m_texCapture.EncodeToPNG();

		// SaveData to file
		File.WriteAllBytes( strPath + "/" + strFile, bytes );

		// The path is added only after the write succeeds; if WriteAllBytes throws, the list is
		// not changed.
		m_lstScreenshot.Add( strPath + "/" + strFile );
    }

    private void CaptureS()
    {
        pUI.StartCoroutine(TakeScreenShot());
    }

    private IEnumerator TakeScreenShot()
    {
        yield return new WaitForSeconds(0f);

        // Encode texture into PNG
        String strFile = "s" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
        string strPath = string.Empty;
        strPath = Application.persistentDataPath;

        // Unity writes this capture at the end of the frame, so the file may not exist yet when
        // its path is added below.
        ScreenCapture.CaptureScreenshot(strFile);

        m_lstScreenshot.Add(strPath + "/" + strFile);

        // GoPopupScreenShot waits for that file to appear before loading it.
        pUI.StartCoroutine(GoPopupScreenShot());
    }

    private IEnumerator GoPopupScreenShot()
    {
        yield return new WaitForSeconds(0f);

        CSingleton<CGlobalUI>.Instance.NGUIPopupSetEmpty(string.Empty, pUI);

        // Until the newest file exists, this starts a fresh copy of the coroutine after a
        // zero-second wait and ends the current one. The list must hold at least one path, or the
        // index here is out of range.
        if (!File.Exists(m_lstScreenshot[m_lstScreenshot.Count - 1]))
        {
            pUI.StartCoroutine(GoPopupScreenShot());
            yield break;
        }

        if (m_texCapture != null)
        {
            UnityEngine.Object.Destroy(m_texCapture);
        }

        m_texCapture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        FileStream fs = null;
        try
        {
            // Opening can fail while the file is still being written, so a failure retries in the
            // same way.
            fs = File.OpenRead(m_lstScreenshot[m_lstScreenshot.Count - 1]);
        }
        catch
        {
            pUI.StartCoroutine(GoPopupScreenShot());
            yield break;
        }

        byte[] bt = new byte[fs.Length];

        try
        {
            fs.Read(bt, 0, (int)fs.Length);
        }
        catch
        {
            fs.Close();
            pUI.StartCoroutine(GoPopupScreenShot());
            yield break;
        }

        // LoadImage resizes the texture to the image's own size, replacing the screen-sized
        // allocation made above.
        m_texCapture.LoadImage(bt);
        m_texCapture.Apply();

        fs.Close();
    }

    /// <summary>
    /// 스크린샷 캡쳐
    /// </summary>
    public void Screenshot( float fDelay )
	{
		// The PNG is written one end of frame later, so GetScreenshotPath called right after this
		// still returns the previous path.
		pUI.StartCoroutine( CaptureS2() );
	}

	public bool EmptyScreenshot()
	{
		if( m_lstScreenshot.Count == 0 )
		{
			return true;
		}

		return false;
	}

	public string GetScreenshotPath()
	{
		if( EmptyScreenshot() )
		{
			return null;
		}

		return m_lstScreenshot[m_lstScreenshot.Count - 1];
	}

	public Texture2D GetScreenshot()
	{
		return m_texCapture;
	}

	/// <summary>
	/// 팝업 UI 불러오기
	/// </summary>
	public void AddPopupUI( string strPath, string strResource, CChildUI.EChildID eChildID = CChildUI.EChildID.none, string parent = "Anchor" )
	{
		// Unity names instantiated copies with a "(Clone)" suffix, so an object already registered
		// under the name built from strResource and "(Clone)" is not loaded again.
		if( pUI.GetUI( pUI.SbString( strResource, "(Clone)" ) ) != null )
		{
			return;
		}

		// AddDynamicUI does the same with a key; AddLocalUI differs only in loading through
		// CAssetControl.Local.
		GameObject obj = CAssetControl.Load<GameObject>( pUI.SbString( strPath, strResource ) );
		if( obj == null )
		{
			return;
		}

		obj = UnityEngine.Object.Instantiate( obj );

		pUI.AddDynamicUI( obj.transform, parent, string.Empty );

		// The new object is attached under parent first, then registered as a popup under its
		// clone name with eChildID.
		pUI.AddPopupUI( pUI.SbString( strResource, "(Clone)" ), eChildID );
	}

	/// <summary>
	/// 다이나믹 UI 불러오기
	/// </summary>
	public void AddDynamicUI( string strPath, string strResource, string key = "", string parent = "Anchor" )
	{
		if( pUI.GetUI( pUI.SbString( strResource, "(Clone)" ) ) != null )
		{
			return;
		}

		GameObject obj = CAssetControl.Load<GameObject>( pUI.SbString( strPath, strResource ) );
		if( obj == null )
		{
			return;
		}

		obj = UnityEngine.Object.Instantiate( obj );

		pUI.AddDynamicUI( obj.transform, parent, key );
	}

	/// <summary>
	/// 로컬 다이나믹 UI 불러오기
	/// </summary>
	public void AddLocalUI( string strPath, string strResource, string key = "", string parent = "Anchor" )
	{
		if( pUI.GetUI( pUI.SbString( strResource, "(Clone)" ) ) != null )
		{
			return;
		}

		GameObject obj = CAssetControl.Local<GameObject>( pUI.SbString( strPath, strResource ) );
		if( obj == null )
		{
			return;
		}

		obj = UnityEngine.Object.Instantiate( obj );

		pUI.AddDynamicUI( obj.transform, parent, key );
	}

	/// <summary>
	/// 캐릭터 초기 의상 설정
	/// </summary>
	public void ResetCharacter( string strIndex )
	{
		// For every layer, either shows the base item from dicBaseEquip with its atlas, or hides
		// that layer's elements when it has no base entry.
		CDataControl pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control( CControl.EControlID.CI_DATA_CONTROL );

		foreach( e_layer pLayer in Enum.GetValues( typeof( e_layer ) ) )
		{
			if( pDataControl.dicBaseEquip.ContainsKey( pLayer ) )
			{
				UIAtlas atlas = CAssetControl.LoadAtlas( pDataControl.dicBaseEquip[pLayer].atlas );

				// Hair has three parts, top, jacket and bracelet have two, and any other layer has
				// one; part keys add the part number before strIndex.
				if( pLayer == e_layer.layer_hair )
				{
					EquipItem( pUI.SbString( pLayer.ToString(), 1, strIndex ), pDataControl.dicBaseEquip[pLayer].sprite1, true, atlas );
					EquipItem( pUI.SbString( pLayer.ToString(), 2, strIndex ), pDataControl.dicBaseEquip[pLayer].sprite2, true, atlas );
					EquipItem( pUI.SbString( pLayer.ToString(), 3, strIndex ), pDataControl.dicBaseEquip[pLayer].sprite3, true, atlas );
				}

				else if( pLayer == e_layer.layer_top || pLayer == e_layer.layer_jacket || pLayer == e_layer.layer_bracelet )
				{
					EquipItem( pUI.SbString( pLayer.ToString(), 1, strIndex ), pDataControl.dicBaseEquip[pLayer].sprite1, true, atlas );
					EquipItem( pUI.SbString( pLayer.ToString(), 2, strIndex ), pDataControl.dicBaseEquip[pLayer].sprite2, true, atlas );
				}

				else
				{
					EquipItem( pUI.SbString( pLayer.ToString(), strIndex ), pDataControl.dicBaseEquip[pLayer].sprite1, true, atlas );
				}
			}

			else
			{
				if( pLayer == e_layer.layer_hair )
				{
					pUI.ActiveUI( pUI.SbString( pLayer.ToString(), 1, strIndex ), false, true );

					pUI.ActiveUI( pUI.SbString( pLayer.ToString(), 2, strIndex ), false, true );

					pUI.ActiveUI( pUI.SbString( pLayer.ToString(), 3, strIndex ), false, true );
				}

				else if( pLayer == e_layer.layer_top || pLayer == e_layer.layer_jacket || pLayer == e_layer.layer_bracelet )
				{
					pUI.ActiveUI( pUI.SbString( pLayer.ToString(), 1, strIndex ), false, true );

					pUI.ActiveUI( pUI.SbString( pLayer.ToString(), 2, strIndex ), false, true );
				}

				else
				{
					pUI.ActiveUI( pUI.SbString( pLayer.ToString(), strIndex ), false, true );
				}
			}

			// The "tex_" element of each layer is hidden in both cases.
			pUI.ActiveUI( pUI.SbString( "tex_", pLayer.ToString(), strIndex ), false, true );
		}
	}

	private void EquipItem( string key, string sprite, bool equip, UIAtlas atlas = null )
	{
		// Parts with an empty sprite name are left as they are, neither shown nor hidden.
		if( string.IsNullOrEmpty( sprite ) )
		{
			return;
		}

		pUI.ActiveUI( key, equip, true );

		// Unequipping only hides the element; its atlas and sprite stay unchanged.
		if( !equip )
		{
			return;
		}

		if( atlas != null )
		{
			pUI.EditUISpriteAtlas( key, atlas );
		}

		pUI.EditUISprite( key, sprite );
	}

	private void EquipItem( string key, string sprite, UIAtlas atlas = null )
	{
		if( atlas != null )
		{
			pUI.EditUISpriteAtlas( key, atlas );
		}

		pUI.EditUISprite( key, sprite );
	}

	public void EquipItem( Guid userid, string strIndex, Item item, bool equip )
	{
		CDataControl pDataControl = (CDataControl)CSingleton<CClient>.Instance.Control( CControl.EControlID.CI_DATA_CONTROL );

		UIAtlas atlas = CAssetControl.LoadAtlas( item.atlas );
		// The item's classification, cast to e_layer, decides how many parts are updated.
		e_layer layer = (e_layer)item.classification;

		if( layer == e_layer.layer_hair )
		{
			EquipItem( pUI.SbString( layer.ToString(), 1, strIndex ), item.sprite1, equip, atlas );

			EquipItem( pUI.SbString( layer.ToString(), 2, strIndex ), item.sprite2, equip, atlas );

			EquipItem( pUI.SbString( layer.ToString(), 3, strIndex ), item.sprite3, equip, atlas );
		}

		else if( layer == e_layer.layer_top || layer == e_layer.layer_jacket || layer == e_layer.layer_bracelet )
		{
			EquipItem( pUI.SbString( layer.ToString(), 1, strIndex ), item.sprite1, equip, atlas );

			EquipItem( pUI.SbString( layer.ToString(), 2, strIndex ), item.sprite2, equip, atlas );
		}

		else
		{
			EquipItem( pUI.SbString( layer.ToString(), strIndex ), item.sprite1, equip, atlas );
		}
        
		// Taking off a top shows the bra layer, a dress shows the bra and pants layers, and
		// bottoms show the pants layer; other layers reveal nothing.
		if( equip == false )
		{
			//탈의
			switch( layer )
			{
				case e_layer.layer_top:
				{
					pUI.ActiveUI( pUI.SbString( e_layer.layer_underwear_bragier.ToString(), strIndex ), true, true );
					break;
				}

				case e_layer.layer_dress:
				{
					pUI.ActiveUI( pUI.SbString( e_layer.layer_underwear_bragier.ToString(), strIndex ), true, true );
					pUI.ActiveUI( pUI.SbString( e_layer.layer_underwear_pants.ToString(), strIndex ), true, true );
					break;
				}

				case e_layer.layer_bottoms:
				{
					pUI.ActiveUI( pUI.SbString( e_layer.layer_underwear_pants.ToString(), strIndex ), true, true );
					break;
				}
			}
		}

		else
		{
			// Equipping hides the layer's "tex_" element, as ResetCharacter does.
			pUI.ActiveUI( pUI.SbString( "tex_", layer.ToString(), strIndex ), false, true );
		}

		List<ItemTrigger> pTriggers = pDataControl.GetTrigger( item.Num );
		if( pTriggers == null )
		{
			return;
		}

		if( pTriggers.Count == 0 )
		{
			return;
		}

		// Only reverse triggers act. The target item's layer parts get the opposite of equip, so
		// equipping a trigger item hides them and taking it off shows them again.
		for( int i = 0; i < pTriggers.Count; i++ )
		{
			e_trigger trigger = (e_trigger)pTriggers[i].trigger;

			if( trigger != e_trigger.reverse )
			{
				continue;
			}

			Item pEventItem = pDataControl.GetItem( pTriggers[i].trigger_event );

			if( pEventItem == null )
			{
				continue;
			}

			e_layer pEventLayer = (e_layer)pEventItem.classification;

			// Hair is handled as three parts, as when it is dressed.
			if( pEventLayer == e_layer.layer_hair )
			{
				pUI.ActiveUI( pUI.SbString( pEventLayer.ToString(), 1, strIndex ), !equip, true );

				pUI.ActiveUI( pUI.SbString( pEventLayer.ToString(), 2, strIndex ), !equip, true );

				pUI.ActiveUI( pUI.SbString( pEventLayer.ToString(), 3, strIndex ), !equip, true );
			}

			else if( pEventLayer == e_layer.layer_top || pEventLayer == e_layer.layer_jacket || pEventLayer == e_layer.layer_bracelet )
			{
				pUI.ActiveUI( pUI.SbString( pEventLayer.ToString(), 1, strIndex ), !equip, true );

				pUI.ActiveUI( pUI.SbString( pEventLayer.ToString(), 2, strIndex ), !equip, true );
			}

			else
			{
				pUI.ActiveUI( pUI.SbString( pEventLayer.ToString(), strIndex ), !equip, true );
			}
		}
	}

	#region - Get - Set

	public List<string> lstScreenshot
	{
		get
		{
			return m_lstScreenshot;
		}

		// Replaces the list object that GetScreenshotPath, EmptyScreenshot and OnDestroy use.
		set
		{
			m_lstScreenshot = value;
		}
	}

	#endregion
}
