using UnityEngine;

/// <summary>
/// Implicit numbering runs from NONE at zero to UNKNOWN at seventeen, so an inserted device
/// renumbers every later one.
/// </summary>
public enum Device
{
	NONE = 0,
	
	// Mac Resolutions
	MAC,
	MAC_MINI,
	MAC_BOOK,
	MAC_BOOK_AIR,
	MAC_UNKNOWN_OR_NEW,	
	
	// IOS Resolutions	
	IPHONE,
	IPHONE_RETINA,
	IPHONE_5,
	IPAD,
	IPAD_RETINA,
	IOS_UNKNOWN_OR_NEW,	
	
	// Android Resolutions
	HVGA,
	WVGA,
	FWVGA,
	WSVGA,
	WXGA,	
	
	// Unknown Device
	UNKNOWN
}
