// 옵션 enum
// Saved as bytes in the account file; ON is 0 so that a new option is on.

public enum E_LANG : byte
{
	LANG_ENG				= 0,
}

public enum E_SOUND : byte
{
	SOUND_ON				= 0,
	SOUND_OFF				= 1,
}

public enum E_FX : byte
{
	FX_ON					= 0,
	FX_OFF					= 1,
}
