/*
 * Shared static helpers and settings: enums, the UI reference resolution, scratch values, math and
 * rounding utilities, conversion between a centred UI space and screen pixels, number formatting,
 * file paths, ID generation, and lists of scene and BGM names. The class has no instance state.
 * The coordinate converters write into the shared v3Temp scratch vector, and CreateGUID advances
 * the shared lGUIAddCount counter, so these calls change state that later callers see. Static
 * fields initialise in textual order, and the random ANTI_CHEAT_ values depend on that order.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class CDefine
{
	// static const
	public	enum	EGAME			: int
	{
		standard			= 0,
		draft				= 1,
		alien				= 2,
	}

	public	enum	EREPORT			: int
	{
		bug					= 0,
		payment				= 1,
		etc					= 2,
	}

	public enum	EPAINT			: int
	{
		draw				= 0,
		manage				= 1,
		shop				= 2,
	}

	public	enum	ELOGIN			: int
	{
		none,
		facebook,
		twitter,
		instagram,
	}

	public	enum	ESTORE			: int
	{
		googleplay,
		appstore,
		onestore,
		naver,
		winappstore,
		winphonestore,
	}

	// static var
	public	static				float					GT								= 9.8f;
	/// <summary>
	/// Reference UI size. UI coordinates run from minus half to plus half of it on each axis, with
	/// zero at the centre.
	/// </summary>
	public	static				Vector2					v2Resolution					= new Vector2( 600f, 1298f );
	/// <summary>
	/// Must stay exactly half of v2Resolution, because the conversion methods use it as the offset
	/// between the centred UI origin and the screen's bottom-left origin.
	/// </summary>
	public	static				Vector2					v2ResolutionHalf				= new Vector2( 300f, 649f );
	public	static				int						iMaxUser						= 4;
	/// <summary>
	/// Scratch values shared by all callers; ConvertPosUItoScreen and ConvertPosScreenToUI
	/// overwrite v3Temp on every call.
	/// </summary>
	public	static				Rect					rcTemp;
	public	static				string					strTemp							= string.Empty;
	public	static				float					fTemp							= 0.0f;
	public	static				Vector2					v2Temp							= Vector2.zero;
	public	static				Vector3					v3Temp							= Vector3.zero;
	public	static				Quaternion				qTemp							= Quaternion.identity;
	/// <summary>
	/// The single shared generator must stay declared above the ANTI_CHEAT_ fields, because static
	/// initialisers run in textual order and those fields read it.
	/// </summary>
	public	static				System.Random			randSeed						= new System.Random();

	/// <summary>
	/// Sequence counter that CreateGUID reads and advances; it cycles from 0 to 99998.
	/// </summary>
	public	static				long					lGUIAddCount					= 0;

	
	
	// CDefine
	public static float CalPercent( float fDenominator, float fNumerator )
	{
		// The float overload widens both arguments and defers to the double version.
		return CalPercent( Convert.ToDouble(fDenominator), Convert.ToDouble(fNumerator) );
	}
	
	/// <summary>
	/// Returns numerator divided by denominator, capped at 1.0 but not floored at zero. For
	/// example, (200, 50) gives 0.25 and (50, 200) gives 1.0.
	/// </summary>
	public static float CalPercent( double dDenominator, double dNumerator )
	{
		// A zero numerator returns 0 before dividing, so (0, 0) gives 0 rather than NaN. A zero
		// denominator with a positive numerator divides to infinity, which the cap then turns into
		// 1.
		if( dNumerator == 0 )
			return (float)0;
		
		double dPercent		= dNumerator / dDenominator;
		if( dPercent > 1.0 )
			dPercent		= 1.0;
		
		return (float)dPercent;
	}

	public static Vector3 ConvertPosUItoScreen( Vector3 v3UI )
	{
		// Shifts the centred UI coordinate into a 0..600 by 0..1298 range, then scales it by
		// screen pixels per UI unit. For example, UI (0,0) on a 1200x2596 screen gives (600,
		// 1298), the screen centre.
		v3Temp.x				= ( Screen.width / v2Resolution.x ) * ( v3UI.x + v2ResolutionHalf.x );
		v3Temp.y				= ( Screen.height / v2Resolution.y ) * ( v3UI.y + v2ResolutionHalf.y );
		v3Temp.z				= 0.0f;

		return v3Temp;
	}

	public static Vector3 ConvertPosScreenToUI( Vector3 v3Screen )
	{
		// Inverse of ConvertPosUItoScreen: it normalises the pixel position to 0..1, scales it to
		// the reference size, then recentres it. Screen pixel (0,0) maps to UI (-300, -649).
		v3Temp.x				= ( v3Screen.x / Screen.width ) * v2Resolution.x - v2ResolutionHalf.x;
		v3Temp.y				= ( v3Screen.y / Screen.height ) * v2Resolution.y - v2ResolutionHalf.y;
		v3Temp.z				= 0.0f;
		
		return v3Temp;
	}


	
    /// <summary>
    /// Only ASCII letters are removed before parsing, so "120W" gives 120. Null or empty input
    /// gives 0, and anything left that int.Parse cannot read, such as a comma or decimal point,
    /// makes it throw.
    /// </summary>
    public static int ParseIntRemoveW( string strValue )
    {
        if (strValue == null)
		    return 0;

        if (strValue == string.Empty)
		    return 0;

		return int.Parse( Regex.Replace( strValue, @"[a-zA-Z]", "", RegexOptions.Singleline) );
    }



	public static string RestTimeToText( DateTime time )
	{
		// Uses the day, hour and minute components of the gap. It shows days plus hours, days
		// alone when hours are zero, hours alone when days are zero, and minutes only when both
		// are zero. A gap of 1 day 3 hours 20 minutes gives "1일3시간". Past times produce negative
		// components.
		TimeSpan Gap		= time - DateTime.Now;

		if( Gap.Days != 0 )
		{
			if( Gap.Hours != 0 )
				return Gap.Days + "일" + Gap.Hours.ToString() + "시간";
			else
				return Gap.Days + "일";
		}
		else
		{
			if( Gap.Hours != 0 )
				return Gap.Hours.ToString() + "시간";
			else
				return Gap.Minutes.ToString() + "분";
		}
	}



    public static float CalDegree( float fCenterX, float fCenterY, float fPositionX, float PositionY )
	{
		// Converts the angle from the centre to the position into degrees and adds 180, so results
		// lie in 0..360. A point straight right of the centre gives 180, straight above gives 270
		// and straight below gives 90.
		return Mathf.Atan2( PositionY - fCenterY, fPositionX - fCenterX) * 57.29578f + 180.0f;
	}

	public static float InverseDegree( float fDegree )
	{
		// Turns a direction by half a turn. Values from 0 up to just below 180 gain 180 (90
		// becomes 270). Everything else, including negatives, loses 180 (270 becomes 90, 360
		// becomes 180).
		if( 0.0f <= fDegree && fDegree < 180.0f )
			return fDegree + 180.0f;
		else
			return fDegree - 180.0f;
	}

	// 교점
	public static Vector3 GetInterSectPoint( Vector2 pt1, Vector2 pt2, Vector2 bt1, Vector2 bt2 )
	{
		// Cross product of the two segment directions. It is zero when the segments are parallel
		// or either has zero length, and the method then returns Vector3.zero.
		double d = (bt2.y - bt1.y) * (pt2.x - pt1.x) - (bt2.x - bt1.x) * (pt2.y - pt1.y);
		if( d == 0 )
		{
			return Vector3.zero;
		}
		
		double na = (bt2.x - bt1.x) * (pt1.y - bt1.y) - (bt2.y - bt1.y) * (pt1.x - bt1.x);
		double nb = (pt2.x - pt1.x) * (pt1.y - bt1.y) - (pt2.y - pt1.y) * (pt1.x - bt1.x);
		// Since d is nonzero here, both numerators vanish only when pt1 equals bt1, and that
		// shared start point also returns Vector3.zero.
		if( na == 0 && nb == 0 )
		{
			return Vector3.zero;
		}
		// r and s are the fractions along segment pt and segment bt. Both must be within 0..1
		// inclusive for the crossing to lie on both segments.
		double r = na / d;
		double s = nb / d;
		if( r < 0 || r > 1 || s < 0 || s > 1 )
		{
			return Vector3.zero;
		}
		
		Vector3 v3Dest		= Vector3.zero;
		// The 2D y goes into z, so the result lies on the XZ plane with y left at 0. For example,
		// segments (0,0)-(2,2) and (0,2)-(2,0) give r = 0.5 and the point (1, 0, 1).
		v3Dest.x			= (float)( pt1.x + r*(pt2.x - pt1.x) );
		v3Dest.z			= (float)( pt1.y + r*(pt2.y - pt1.y) );
		return v3Dest;
	}

	public static bool IsSame2D( Vector3 v3Position, Vector3 v3TargetPosition )
	{
		// Height is ignored. The vectors are struct copies, so zeroing y does not change the
		// caller's values.
		v3Position.y			= 0.0f;
		v3TargetPosition.y		= 0.0f;

		return ( v3Position == v3TargetPosition );
	}

	public static float GetDistance2D( Vector3 v3Position, Vector3 v3TargetPosition )
	{
		v3Position.y			= 0.0f;
		v3TargetPosition.y		= 0.0f;

		return ( Vector3.Distance( v3Position, v3TargetPosition ) );
	}

	public static float GetDistance2D_XY( Vector3 v3Position, Vector3 v3TargetPosition )
	{
		// Drops z instead of y, measuring distance in the XY plane.
		v3Position.z			= 0.0f;
		v3TargetPosition.z		= 0.0f;
		
		return ( Vector3.Distance( v3Position, v3TargetPosition ) );
	}

    public static Vector3 GetRotation2D( Vector3 v3Position, Vector3 v3TargetPosition )
    {
        // Heights are cleared first, so the resulting Euler angles only turn around Y, facing from
        // the position towards the target.
        v3Position.y			= 0.0f;
        v3TargetPosition.y		= 0.0f;
		
		// 회전버그 대책
		if( v3TargetPosition == v3Position )
			return Vector3.zero;
        
        return ( Quaternion.LookRotation( ( v3TargetPosition - v3Position ).normalized ).eulerAngles );
    }

	public static Vector3 RotateVector( float fAngle, Vector3 vVector )
	{
	                                // Angle to radians
		float fsin					=  Mathf.Sin(fAngle * Mathf.Deg2Rad);
		float fcos					=  Mathf.Cos(fAngle * Mathf.Deg2Rad);

		Vector3 resultVector;
		// Rotates the XZ components by fAngle degrees around Y and discards y. For example, 90
		// degrees turns (1,0,0) into roughly (0,0,1).
		resultVector.x				= (fcos * vVector.x)	- (fsin * vVector.z);
		resultVector.y				= 0.0f;
		resultVector.z				= (fsin * vVector.x)	+ (fcos * vVector.z);
		
		return resultVector;
	}

	public static bool IsNanFloat( ref float fValue )
	{
		if( float.IsNaN( fValue ) )
		{
			// NaN is replaced in place with 0 through the ref parameter, and the return value
			// tells the caller that a replacement happened.
			fValue					= 0.0f;
			return true;
		}
		
		return false;
	}

	public static bool IsInfinity( Vector3 v3Value )
	{
		// Taking the absolute value catches both infinities with one comparison. NaN components do
		// not count as infinite.
		if( Mathf.Abs(v3Value.x) == float.PositiveInfinity || Mathf.Abs(v3Value.y) == float.PositiveInfinity || Mathf.Abs(v3Value.z) == float.PositiveInfinity )
			return true;

		return false;
	}

	public static float FrameToTime( float fFrame )
	{
		// Assumes 30 frames per second, so 45 frames gives 1.5 seconds.
		return fFrame / 30.0f;
	}

	public static byte[] writeStringBytes( string str, FileStream fs )
	{
		// Encodes without a byte order mark and writes at the stream's current position. The
		// returned array lets the caller see how many bytes were written.
		byte[] byte_text		= System.Text.Encoding.UTF8.GetBytes( str );
		fs.Write( byte_text, 0, byte_text.Length );
		
		return byte_text;
	}
	
	public static float FloorPoint( float value, float pointDigits )
	{
		// The int cast truncates toward zero: 3.14159 with 2 digits gives 3.14, and -1.25 with 1
		// digit gives -1.2, not -1.3. The scaled value must fit in an int.
		float digits				= ( float )System.Math.Pow( 10.0, ( double )pointDigits );
		return ( ( int )( ( value * digits ) ) ) / digits;
	}

	public static double FloorPoint( double value, double pointDigits )
	{
		// Uses the same truncation toward zero as the float overload.
		double digits				= System.Math.Pow( 10.0, pointDigits );
		return ( ( int )( ( value * digits ) ) ) / digits;
	}

	public static double ToHalfAdjust( double dValue, double pointDigits )
	{
		double  digits			= System.Math.Pow( 10.0, pointDigits ); 
		// Rounds half away from zero: 1.25 at 1 digit gives 1.3 and -1.25 gives -1.3. Zero takes
		// the Ceiling branch and stays 0.
		return ( dValue > 0.0 ) ? System.Math.Floor( dValue * digits + 0.5 ) / digits : System.Math.Ceiling( dValue * digits - 0.5 ) / digits; 
	} 

	public static double ToRoundUp( double dValue, double pointDigits )
	{
		double  digits			= System.Math.Pow( 10.0, pointDigits ); 
		// Rounds away from zero: 1.21 at 1 digit gives 1.3 and -1.21 gives -1.3.
		return ( dValue > 0.0 ) ? System.Math.Ceiling( dValue * digits ) / digits : System.Math.Floor( dValue * digits ) / digits; 
	}

	public static double ToRoundDown( double dValue, double pointDigits )
	{
		double  digits			= System.Math.Pow( 10.0, pointDigits ); 
		// Rounds toward zero: 1.29 at 1 digit gives 1.2 and -1.29 gives -1.2.
		return ( dValue > 0.0 ) ? System.Math.Floor( dValue * digits ) / digits : System.Math.Ceiling( dValue * digits ) / digits; 
	} 


	public	static	string InsertComma( int input )
	{
		return CDefine.InsertComma( input.ToString() );
	}

	public	static	string InsertComma( string strInput )
	{
		// iPoint is the length of the decimal part including the point, so commas are counted
		// leftwards from the point. For "1234567.89", iPoint is 3, the first insert lands at index
		// 4 ("1234,567.89") and the second at index 1 ("1,234,567.89").
		int iPoint				= 0;
		if( strInput.Contains( "." ) )
			iPoint				= strInput.Length - strInput.IndexOf( "." );
		// A leading minus sign is not a digit: "-123456" gives "-123,456".
		int iSign				= strInput.StartsWith( "-" ) ? 1 : 0;

		string input			= "";
		input					= strInput;
		// Each inserted comma adds one character, so every nested threshold and offset grows by 4,
		// three digits plus the comma. At most four commas are added, which covers integer parts
		// of up to 15 digits.
		if( input.Length > iSign + iPoint + 3 )
		{
			input				= input.Insert( input.Length - (iPoint + 3), "," );
			if( input.Length > iSign + iPoint + 7 )
			{
				input			= input.Insert( input.Length - (iPoint + 7), "," );
				if( input.Length > iSign + iPoint + 11 )
				{
					input		= input.Insert( input.Length - (iPoint + 11), "," );
					if( input.Length > iSign + iPoint + 15 )
					{
						input	= input.Insert( input.Length - (iPoint + 15), "," );
					}
				}
			}
		}
		
		return input;
	}



	public	static	string SaveString( string str )
	{
		// Removes single and double quotes, backslashes, hyphens, semicolons and the lowercase
		// word exec, in that order, then trims. The match is case-sensitive. Because exec is
		// removed last, "ex'ec" first becomes "exec" and then disappears. Minus signs are lost,
		// and null input throws.
		str						= str.Replace( "'", string.Empty );
		str						= str.Replace( "\"", string.Empty );
		str						= str.Replace( "\\", string.Empty );
		str						= str.Replace( "-", string.Empty );
		str						= str.Replace( ";", string.Empty );
		str						= str.Replace( "exec", string.Empty );

		return str.Trim();
	}



	public	static	string SaveFilePath()
	{
		string strFilePath		= string.Empty;

		// Unity's persistent data folder with a trailing slash, so callers can append a file name
		// directly.
		strFilePath				= Application.persistentDataPath + '/';

		return strFilePath;
	}
	
	// as user's persistence data space
	private	static string GetAndroidContextExternalFilesDir()
	{
		// Returns an empty string off Android, and also when any JNI call throws, since the catch
		// discards the error. The using blocks release the Java references.
		string strFilePath		= string.Empty;
		if( Application.platform != RuntimePlatform.Android )
			return strFilePath;
		
		try
		{
			using( AndroidJavaClass	unityClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
			{
				using( AndroidJavaObject	objActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity") )
				{
					strFilePath			= objActivity.Call<AndroidJavaObject>("getExternalFilesDir", (object[])null).Call<string>("getAbsolutePath");
				}
			}
		}
		catch
		{
		}
		
		return strFilePath;
	}

	// as application data space
	private	static string GetAndroidContextInternalFilesDir()
	{
		// Same pattern as the external variant, but it asks the activity for getFilesDir.
		string strFilePath		= string.Empty;
		if( Application.platform != RuntimePlatform.Android )
			return strFilePath;
		
		try
		{
			using( AndroidJavaClass	unityClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
			{
				using( AndroidJavaObject	objActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity") )
				{
					strFilePath			= objActivity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getAbsolutePath");
				}
			}
		}
		catch
		{
		}
		
		return strFilePath;
	}
	
	
	
	// cheat value
	public	static		byte				ANTI_CHEAT_BT			= ( byte )randSeed.Next( 2, 17 );
	public	static		int					ANTI_CHEAT_I			= randSeed.Next( 1257, 9672 );
	public	static		float				ANTI_CHEAT_F			= randSeed.Next( 13, 141 );
	public	static		short				ANTI_CHEAT_S			= ( short )randSeed.Next( 125, 752 );
	public	static		ushort				ANTI_CHEAT_US			= ( ushort )randSeed.Next( 115, 532 );
	public	static		double				ANTI_CHEAT_D			= randSeed.Next( 2141, 2341 );
	public	static		long				ANTI_CHEAT_L			= randSeed.Next( 51, 982 );
	
	
	// bgm files
	public	static		readonly	string[]	strListTitleBGM			= new string[] { "BGM_SpaceyGrooveFull" };
	public	static		readonly	string[]	strListMainBGM			= new string[] { "BGM_MagicCrayon", "BGM_Night" };
	public	static		readonly	string[]	strListLobbyBGM			= new string[] { "BGM_ShavedIce" };
	public	static		readonly	string[]	strListGameBGM			= new string[] { "BGM_SoundLoveConfession", "BGM_SoundWaiting" };
	public	static		readonly	string[]	strListShowBGM			= new string[] { "BGM_Macaron", "BGM_Sunday" };
	public	static		readonly	string[]	strListResultBGM		= new string[] { "BGM_LittleCuteWreath" };

	/// <summary>
	/// White with zero alpha, which is fully transparent.
	/// </summary>
	public	static		readonly	Color		colorNone				= new Color(1.0f, 1.0f, 1.0f, 0.0f);

	// server time
	public	static					string		TIME_URL				= "http://www.google.com";

	// scene string
	public	static					string		strScenePatch			= "Patch";
	public	static					string		strSceneTitle			= "Title";
	public	static					string		strSceneMain			= "Main";
	public	static					string		strSceneCoordi			= "Coordi";
	public	static					string		strSceneShop			= "Shop";
	public	static					string		strSceneLobby			= "Lobby";
	public	static					string		strSceneGame			= "Game";
	public	static					string		strSceneLoading			= "Loading";
	
	// rsa key
	public	static					string		APP_PACKAGE_NAME		= "com.dravitix.gfa";
	public	static					string		RSA_KEY					= "RSAKEY";

	public	static				EPAINT			ePaintModeUI			= EPAINT.manage;

	
	

	
	
	// 기타
	public static void Log( string strLog )
	{

	}

	public static void CreateGUID( ref long lGUID, int iServerNo )
	{
		// Builds a decimal ID with fixed digit positions: the server number from 10^17, then the
		// two-digit year, month, day, hour, minute and second down to 10^5. The low five digits
		// hold lGUIAddCount, so IDs made in the same second differ only by that counter. Server
		// numbers above 91 push the sum past long.MaxValue.
		DateTime	dtNow		= DateTime.Now;
		
		lGUID					= 0;
		lGUID					= lGUID + ( iServerNo		* 100000000000000000 );
		lGUID					= lGUID + ( dtNow.Year % 100 * 1000000000000000 );
		lGUID					= lGUID + ( dtNow.Month		* 10000000000000 );
		lGUID					= lGUID + ( dtNow.Day		* 100000000000 );
		lGUID					= lGUID + ( dtNow.Hour		* 1000000000 );
		lGUID					= lGUID + ( dtNow.Minute	* 10000000 );
		lGUID					= lGUID + ( dtNow.Second	* 100000 );
		lGUID					+= lGUIAddCount++;
		if( lGUIAddCount >= 99999 )
			lGUIAddCount		= 0;
	}
	

	public	static	int			RegInt( string strArg )
	{
		int iTemp	= 0;
		// Keeps only digit characters, so "-12" gives 12 and "a1b2" gives 12. TryParse leaves 0
		// when no digits remain or the value exceeds int range.
		string strTemp	= Regex.Replace( strArg, @"\D", "" );
		int.TryParse( strTemp, out iTemp );
		return	iTemp;
	}
}
