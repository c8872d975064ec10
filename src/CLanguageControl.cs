using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 다국어 처리 컨트롤
/// </summary>
public class CLanguageControl : CControl
{
    #region state level
    //선택된 언어
    private E_LANG m_eLang;
    //언어 코드별 키
    private Dictionary<string, E_LANG> m_dicLangCode = new Dictionary<string, E_LANG>();
    /// <summary>
    /// Nothing shown ever fills this or m_dicLangCode, so the lookups below fall back to their
    /// defaults (empty text, "en" and LANG_ENG).
    /// </summary>
    private Dictionary<E_LANG, Dictionary<int, string>> m_dicText = new Dictionary<E_LANG, Dictionary<int, string>>();

    private string m_strLanguageCode = "en";

    //생성자
    public CLanguageControl(EControlID eControlID, float fUpdateTime)
        : base(eControlID, fUpdateTime) { }
    //소멸
    public override void OnDestroy() { }
    //초기화
    public override void Init()
    {
        CSingleton<CClient>.Instance.AddControlLoadComplete();
    }
    #endregion
    ///////////////////////////////////////////////////////////////////////////////////////////////
    public override void OnLoadControl() { }
    //한자 체크
    bool IsHanJa(char c)
    {
        // 한자 인식 범위 유니코드
        // 3400 ~ 4DB5     4E00 ~ 9FFF       F900 ~ FAFF
        // 확장자 A : 3400 - 4DBF (6,592)	 확장 A : 3400 - 4DB5 (+18)
        // CJK   S1 : 4E00 - 9FAF (41,392)   CJK S2 : 4E00 - 9FC3 (+68)
        // 확장 B   : 2,0000 - 2,A6DF (as UTF8 F0 A0 80 80 - F0 AA 9B 9F)
        // 확장 C   : 2,A700 - 2,B73F
        // Surrogate  : DB40 - DB7F
        if ((0x3400 <= c && c <= 0x4DB5) ||
               (0x4E00 <= c && c <= 0x9FFF) ||
               (0xF900 <= c && c <= 0xFAFF))
        {
            return true;
        }
        // Both ranges in this test lie inside the ranges checked above, so this branch never
        // decides anything new.
        if ((0x3400 <= c && c <= 0x3DBF) ||
         (0x4E00 <= c && c <= 0x9FAF))
        {
            return true;
        }
        return false;
    }
    public override void Update()
    {
    }
    ///////////////////////////////////////////////////////////////////////////////////////////////
    //디폴트 값을 셋팅합니다
    public void SetDefaultLang(E_LANG eLang)
    {
        m_eLang = eLang;
    }
    /// <summary>
    /// LanguageCode를 추출한다.
    /// </summary>
    public string GetLanguageCode(E_LANG _eLang)
    {
        foreach(string str in m_dicLangCode.Keys)
        {
            if(m_dicLangCode[str] == _eLang)
            {
                return str;
            }
        }
        // Returns "en" when no code maps to the language.
        return "en";
    }
    //디폴트 되는 언어
    public E_LANG GetDefaultLang()
    {
        return m_eLang;
    }
    //영문에 대한 텍스트를 추출한다.
    public string GetEnglish(int iCode)
    {
        string _result = string.Empty;
        if (m_dicText.ContainsKey(E_LANG.LANG_ENG))
        {
            if (m_dicText[E_LANG.LANG_ENG].ContainsKey(iCode))
            {
                return m_dicText[E_LANG.LANG_ENG][iCode];
            }
        }
        return _result;
    }
    /// <summary>
    /// 다국어 테이블에서 인덱스 번호를 추출한다.
    /// </summary>
    /// <param name="iCode">찾고자 하는 인덱스</param>
    /// <returns>iCode key 찾은 값,없으면 string.Empty,</returns>
    public string GetText(int iCode)
    {
        string _result = string.Empty;

        if (Table.Multilingual == null)
        {
            return _result;
        }
        if (!Table.Multilingual.ContainsKey(iCode))
        {
            return _result;
        }
        // Only English is handled. Any other selected language returns an empty string even when
        // the key exists.
        switch (m_eLang)
        {
            case E_LANG.LANG_ENG:
                _result = Table.Multilingual[iCode].Eng;
                break;
        }

        return _result;
    }
    /// <summary>
    /// 다국어 테이블에서 인덱스 번호를 추출한다.
    /// </summary>
    /// <param name="iCode">찾고자 하는 인덱스</param>
    /// <param name="eLang">언어 지정</param>
    /// <returns>iCode key 찾은 값,없으면 string.Empty,</returns>
    public string GetText(int iCode, E_LANG eLang)
    {
        string _result = string.Empty;

        if (Table.Multilingual == null)
        {
            return _result;
        }
        if (!Table.Multilingual.ContainsKey(iCode))
        {
            return _result;
        }
        switch (eLang)
        {
            case E_LANG.LANG_ENG:
                _result = Table.Multilingual[iCode].Eng;
                break;
        }

        return _result;
    }
    /// <summary>
    /// 다국어 Code로 언어를 추출한다.
    /// </summary>
    /// <returns>없을 경우 E_LANG.LANG_ENG</returns>
    public E_LANG GetLanguageCode(string strCode)
    {
        if (m_dicLangCode.ContainsKey(strCode))
        {
            return m_dicLangCode[strCode];
        }
        return E_LANG.LANG_ENG;
    }
    //  지금 선택된 폰트 확인하기
    public bool CheckFontSwitch()
    {
        // Nothing shown ever sets m_bSwitch, so this returns false unless other code sets it.
        return m_bSwitch;
    }
    public string GetLanguageString()
    {
        return m_strLanguageCode;
    }
    private bool m_bSwitch;
}
