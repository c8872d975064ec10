/*
 * Sends HTTP requests as WWW coroutines that share one header set, and records the outcome in a
 * status field that GetWebStatus reports. When a request fails, it waits, then either quietly
 * resends the time request or shows an error popup whose button resends the same request. It also
 * estimates server time. TimeServer requests TIME_URL with process number 50000, and Send passes
 * back the DATE response header. ResponseTimeServer parses that header and notes the unscaled
 * clock, so GetServerTime can add the seconds elapsed since. Failure counts are kept per process
 * number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CWebManager : MonoBehaviour {

    /// <summary>
    /// Carries the arguments of a failed Send to the error popup, which hands them back to
    /// EH_btn_SendFail so the request can be issued again.
    /// </summary>
    private class cSendFailInfo {
        public string url = null;
        public byte[] data = null;
        public Action<string> callback = null;
        public bool bDecode = false;
        public int iProcessNum = 0;

        public cSendFailInfo(string _url, byte[] _data, Action<string> _callback, bool _bDecode, int _iProcessNum) {
            url = _url;

            if(_data != null) {
                // Array.Resize on the null field allocates a new array, so the body is copied
                // rather than shared; a null body stays null.
                Array.Resize(ref data, _data.Length);
                Buffer.BlockCopy(_data, 0, data, 0, _data.Length);
            }
            
            callback = _callback;
            bDecode = _bDecode;
            iProcessNum = _iProcessNum;
        }

    };

    private DateTime m_dtBefore;
    private DateTime dtServerTime;
    private float fClientTime;

    public bool bServerNoticeReady = false;
    bool bReadyServerTime = false;

    float m_fUpdateTime = 0;

    private e_WebStatus eWebStatus = e_WebStatus.none;

	/// <summary>
	/// Failures per process number. FailProcess increments the count, and a Send that reaches its
	/// final callback resets it to 0.
	/// </summary>
	private Dictionary<int, int> m_dicRetryCount = new Dictionary<int, int>();
	private Dictionary<string, string> m_dicHeader = new Dictionary<string, string>();

	private float m_fDelayTime = 1;
    
	private void Awake() {
		DontDestroyOnLoad (this);
        m_dicHeader.Add("Accept", "application/json;q=0.9;*/*;q=0.8;");
        m_dicHeader.Add("Accept-Encoding", "gzip");
		m_dicHeader.Add("Accept-Charset", "utf-8");
        m_dicHeader.Add("Connection", "Keep-Alive");//커넥션 유지
    }

	/// <summary>
	/// Every later Send passes this same dictionary to WWW, so a header set here applies to all
	/// requests that follow.
	/// </summary>
	public void SetHeader(string column, string value) {
		if (m_dicHeader.ContainsKey(column) == true) {
			m_dicHeader [column] = value;
		} else {
			m_dicHeader.Add(column, value);
		}
	}

	private void Update() {
		if(m_fUpdateTime < Time.unscaledTime) {
			m_fUpdateTime = Time.unscaledTime + m_fDelayTime;
		}
	}

	/// <summary>
	/// The popup calls this by name. It closes popup "p_ok_base(Clone)9998" and reruns Send with
	/// the stored arguments, so the failure count keeps growing until a request succeeds.
	/// </summary>
	private void EH_btn_SendFail(object data) {
		if (data == null) {
			return;
		}

		cSendFailInfo ocInfo = (cSendFailInfo)data;
		if(ocInfo == null) {
			return;
		}

		CDataControl pControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        pControl.pUI.RemovePopupUI("p_ok_base(Clone)" + 9998, true);
		if (ocInfo == null) {
			return;
		}
		StartCoroutine(Send(ocInfo.url, ocInfo.data, ocInfo.callback, ocInfo.bDecode, ocInfo.iProcessNum));
	}

	/// <summary>
	/// Time requests (50000) retry quietly while the count is 1 or 2. On the third failure the
	/// count returns to 0 and the popup appears, which allows two more quiet retries after a manual
	/// one. A quiet retry always targets TIME_URL with ResponseTimeServer, whatever url was passed.
	/// </summary>
	private IEnumerator FailProcess(float fDelay, string url, byte[] data, Action<string> callback, bool bDecode = false, int iProcessNum = 0) {
        yield return new WaitForSeconds(fDelay);

		CLanguageControl pLangControl = (CLanguageControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_LANG_CONTROL);

		string strError = pLangControl.pUI.SbString(pLangControl.GetText(10006028), "\n[", iProcessNum, "]");

		if(m_dicRetryCount.ContainsKey(iProcessNum) == false) {
			m_dicRetryCount.Add(iProcessNum, 0);
		}
		++m_dicRetryCount[iProcessNum];

		if (iProcessNum == 50000 && m_dicRetryCount[iProcessNum] < 3) {
			StartCoroutine(Send(CDefine.TIME_URL, null, new Action<string>(ResponseTimeServer), false, 50000));
		}
		else {
			if (iProcessNum == 50000) {
				m_dicRetryCount[iProcessNum] = 0;
			}
			CSingleton<CGlobalUI>.Instance.NGUIPopupSetOkError(strError, new cSendFailInfo(url, data, callback, bDecode, iProcessNum), "EH_btn_SendFail", pLangControl.pUI, this);
		}
	}

	/// <summary>
	/// Checks are made in order: transport error, error-code header, zero-row header, empty body,
	/// time DATE header, normal text. Each early exit leaves the failure count as it was.
	/// </summary>
	public IEnumerator Send(string url, byte[] data, Action<string> callback, bool bDecode = false, int iProcessNum = 0) {
		using (WWW www = new WWW(url, data, m_dicHeader)) {
			while (www.isDone == false) {
                eWebStatus = e_WebStatus.notisdone;
                yield return null;
			}
			
			if (string.IsNullOrEmpty(www.error) == false) {
                eWebStatus = e_WebStatus.wwwerror;
				StartCoroutine(FailProcess(2f, url, data, callback, bDecode, iProcessNum));
				yield break;
			}
            
            if(www.responseHeaders.ContainsKey("PDO-ERRORCODE")) {                
                if(www.responseHeaders["PDO-ERRORCODE"] != "00000") {
                    // An error code goes the way of a failed request: resent after the delay, then asked.
                    StartCoroutine(FailProcess(2f, url, data, callback, bDecode, iProcessNum));
                    yield break;
                }
            }

            if(www.responseHeaders.ContainsKey("PDO-DATAROWS")) {
                if(www.responseHeaders["PDO-DATAROWS"] == "0") {
                    // No rows is an answer too: the callback gets it, even with an empty body.
                    if (callback != null) {
                        callback(www.text);
                    }
                    yield break;
                }
            }

            // An empty body calls neither the callback nor FailProcess; only the status wwwisnull
            // records it.
            if (www == null || www.bytes == null || www.bytes.Length == 0) {
                eWebStatus = e_WebStatus.wwwisnull;
                yield break;
            }
            
            if(iProcessNum == 50000 && www.responseHeaders.ContainsKey("DATE")) {
                eWebStatus = e_WebStatus.wwwresponse;
                if (callback != null) {
                    eWebStatus = e_WebStatus.wwwcallback;
                    callback(www.responseHeaders["DATE"]);
                    yield break;
                }
            }

            string response = www.text;

			if (callback != null) {
				callback (response);
			}
            
			if (m_dicRetryCount.ContainsKey (iProcessNum) == false) {
				m_dicRetryCount.Add (iProcessNum, 0);
			}
			m_dicRetryCount [iProcessNum] = 0;
		}
	}
    
    public void TimeServer() {
        CDataControl pControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);
        CSingleton<CGlobalUI>.Instance.NGUIPopupSetEmpty(string.Empty, pControl.pUI);
        
        // Taken before the request so ResponseTimeServer can add the full round trip.
        m_dtBefore = System.DateTime.Now;

        eWebStatus = e_WebStatus.wwwrequest;
        StartCoroutine (Send(CDefine.TIME_URL, null, new Action<string>(ResponseTimeServer), false, 50000));
    }

    private void ResponseTimeServer(string data) {
        eWebStatus = e_WebStatus.wwwcomplete;
        CDataControl pControl = (CDataControl)CSingleton<CClient>.Instance.Control(CControl.EControlID.CI_DATA_CONTROL);            
        pControl.pUI.EH_btn_popup_empty();

        DateTime afterTime = System.DateTime.Now;

        try {
            // Splitting on the comma and joining drops it: "Mon" and " 09 May…" become "Mon 09
            // May…" before parsing.
            string[] arrData = data.Split (',');
            if (arrData.Length > 1) {
                string strData = arrData [0] + arrData [1];

                //Mon, 09 May 2016 06:02:10 GMT
                System.DateTime parseTime = System.DateTime.Parse (strData, System.Globalization.CultureInfo.InvariantCulture);
                // The round trip is measured from TimeServer, including any quiet-retry delays. A
                // 300 ms trip moves the parsed time forward 300 ms.
                parseTime = parseTime.AddTicks (afterTime.Ticks - m_dtBefore.Ticks);
                dtServerTime = parseTime;
            }
        } catch {
            // A parse failure falls back to the local clock. With no comma, dtServerTime keeps its
            // previous value, but it is still marked ready.
            dtServerTime = System.DateTime.Now;
        }
        
        fClientTime = Time.unscaledTime;
        bReadyServerTime = true;
    }

    /// <summary>
    /// For example, 90.5 unscaled seconds after the response, this returns the stored server time
    /// plus 90.5 s. Before any response, it builds on the default DateTime.
    /// </summary>
    public DateTime GetServerTime(){
        float fClient = Time.unscaledTime - fClientTime;
        return dtServerTime.AddSeconds (fClient);
    }

    public bool CompleteLoad() {
		return bReadyServerTime;
    }

    public e_WebStatus GetWebStatus() {
        return eWebStatus;
    }
    /// <summary>
    /// Parses the last 6 hex digits of a new GUID, giving a value from 0 to 16777215.
    /// </summary>
    public int guidToInt() {
        string str = Guid.NewGuid().ToString("N");
        return Int32.Parse(str.Substring(str.Length - 6, 6), System.Globalization.NumberStyles.HexNumber);
    }
}
