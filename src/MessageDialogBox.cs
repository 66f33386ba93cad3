using UnityEngine;

/// <summary>
/// Modal dialog with a title, a message and up to two buttons. Update returns true when the shown
/// button (or Escape, for OK and CANCEL) closes it; the caller must then call Show(false) itself.
/// </summary>
public class MessageDialogBox
{
    public enum DisplayBtn
    {
        NONE,
        OK,
        CANCEL,
        YESORNO,
        PLAY
    }

	/// <summary>
	/// Every sprite, text and button is parented here, so SetParent moves the whole dialog as one.
	/// </summary>
	private GameObject m_parentGO;		        // a parent game object to all created sprites

	public  Button		m_btnOk;                // button to hide the dialog
    public  Button      m_btnCancel;
	private gtSprite	m_messageBoxBg;			// background sprite

	private DynamicText m_message;				// place to add message
    private DynamicText m_title;	            // place to add a title
    private bool        m_yesORno;              // if yes or NO is selected
	private Color		m_fontColor;			// font color to use
	private DisplayBtn  m_displayBtn;			// which button(s) the dialog shows
	private int			m_depth;				// layer depth of the dialog box

	private bool		m_showing = false;		// show status

	private string		m_msgText;				// message
    private string      m_titleText;            // title: will show a messageeg Game Over
    private gtTextAlignment m_msgAlignment;     // alignment: left right  center
	private LevelOrientation m_orientation;		// text/sprite orientation

	// Constructor
    public MessageDialogBox(int depth)
	{
        m_displayBtn = DisplayBtn.NONE;
		m_depth = depth;

		Init();
    }

    /// <summary>
    /// The yesorno flag is never read: any call to this overload builds "YES"/"NO" buttons, even
    /// with false.
    /// </summary>
    public MessageDialogBox(int depth, bool yesorno)
    {
        m_displayBtn = DisplayBtn.NONE;
        m_depth = depth;

        Init(yesorno);
    }

	// Description:
	//	to initialize my member variables
	// Param
	//  None
	// Return
	//	None
	private void Init()
	{
		// create my parent
		m_parentGO = new GameObject( "Message Dialog Box" );

		// create my components

		// first create the dialog background
		m_messageBoxBg	= gtSpriteManager.AddSprite( 0, 
                                                "ui/Dialog/dialog_box",
                                                m_depth );
		// These are overwritten by Show(true), which uses 1.3 on both axes for HORIZONTAL and
		// leaves the scale at 1 for VERTICAL.
		m_messageBoxBg.SetScale( 1.3f , 1.2f );
		m_messageBoxBg.SetPos( 480f, 320f );
		m_messageBoxBg.gameObject.transform.parent = m_parentGO.transform;


		m_fontColor = new Color( (98f/255f), (188f/255f), (230f/255f) );

        // add message text
        m_message = new DynamicText(FontName.HELP_FONT, Color.white);
        m_message.SetParent( m_parentGO );
        m_msgText = string.Empty;
		m_msgAlignment = gtTextAlignment.Center;

        // for the title
        m_title = new DynamicText(FontName.HUD_FONT, Color.green);
        m_title.SetParent( m_parentGO );
        m_titleText = string.Empty;

       

		// build the button to hide the showing message dialog box

        m_btnCancel = new Button("CANCEL", "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
                                            480f, 190f,
                                            FontName.BUTTON_FONT, Color.white);
        m_btnCancel.SetSpriteRotation(-5f);
        // Buttons draw at depth + 4, above the texts at depth + 2 and the background at depth.
        m_btnCancel.SetDepth(m_depth + 4);
    	m_btnCancel.SetHidden( true );
		m_btnCancel.ButtonGameObject.transform.parent = m_parentGO.transform;

		m_btnOk = new Button("OK", "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
                                            480f, 190f,
                                            FontName.BUTTON_FONT, Color.white);
        m_btnOk.SetSpriteRotation(-5f);
        m_btnOk.SetDepth(m_depth + 4);
        m_btnOk.SetHidden(true);
		m_btnOk.ButtonGameObject.transform.parent = m_parentGO.transform;

		m_orientation = LevelOrientation.NONE;
        // Hiding here resets m_displayBtn to NONE, so Update reports nothing until SetMessage
        // picks a button.
        Show(false);
    }

    private void Init(bool yesorno)
    {
        // create my parent
        m_parentGO = new GameObject("Message Dialog Box");

        // create my components

        // first create the dialog background
        m_messageBoxBg = gtSpriteManager.AddSprite(0,
                                                "ui/Dialog/dialog_box",
                                                m_depth);
        m_messageBoxBg.SetScale(1.3f, 1.2f);
        m_messageBoxBg.SetPos(480f, 320f);
        m_messageBoxBg.gameObject.transform.parent = m_parentGO.transform;


        m_fontColor = new Color((98f / 255f), (188f / 255f), (230f / 255f));

        // add message text
        m_message = new DynamicText(FontName.HELP_FONT, Color.white);
        m_message.SetParent(m_parentGO);
        m_msgText = string.Empty;
        m_msgAlignment = gtTextAlignment.Center;

        // for the title
        m_title = new DynamicText(FontName.HUD_FONT, Color.green);
        m_title.SetParent(m_parentGO);
        m_titleText = string.Empty;



        // build the button to hide the showing message dialog box

        m_btnCancel = new Button("NO", "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
                                            620f, 190f,
                                            FontName.BUTTON_FONT, Color.white);
        m_btnCancel.SetSpriteRotation(-5f);
        m_btnCancel.SetDepth(m_depth + 4);
        m_btnCancel.SetHidden(true);
        m_btnCancel.ButtonGameObject.transform.parent = m_parentGO.transform;

        // The start positions are replaced by Show(true), which places YES 100 left and NO 100
        // right of the orientation's item position for YESORNO.
        m_btnOk = new Button("YES", "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
                                            580f, 0f,
                                            FontName.BUTTON_FONT, Color.white);
        m_btnOk.SetSpriteRotation(-5f);
        m_btnOk.SetDepth(m_depth + 4);
        m_btnOk.SetHidden(true);
        m_btnOk.ButtonGameObject.transform.parent = m_parentGO.transform;

        m_orientation = LevelOrientation.NONE;
        Show(false);
    }

	// Description:
	//	to update this dialog box
	// Param
	//	None
	// Return 
    // true if the dialog box was closed, false otherwise

	public bool Update()
	{
        // With NONE or PLAY no case matches, so the dialog never reports closing.
        bool returnValue = false;
        switch (m_displayBtn)
        {
            case DisplayBtn.OK:
                if ((m_btnOk != null && m_btnOk.Update()) || 
                     Input.GetKeyUp(KeyCode.Escape))
                {
                    returnValue = true;
                }
                break;

            case DisplayBtn.CANCEL:
                if ((m_btnCancel != null && m_btnCancel.Update()) ||
                     Input.GetKeyUp(KeyCode.Escape))
                {
                    returnValue = true;
                }
                break;
            case DisplayBtn.YESORNO:
                // Both buttons are polled in the same frame; if both report a click, NO wins,
                // because its branch runs second.
                if ((m_btnOk != null && m_btnOk.Update()))
                {
                    returnValue = true;
                    // Read this only after Update returns true under YESORNO; the other cases
                    // leave it unchanged.
                    this.FindYesOrNo = true;
                }
                if ((m_btnCancel != null && m_btnCancel.Update()))
                {
                    returnValue = true;
                    this.FindYesOrNo = false;
                }
                break;
        }

        return returnValue;
	}

    public bool FindYesOrNo
    {
        get { return m_yesORno; }
        set { m_yesORno = value; }
    }
    public void SetMessage(string title, string message, DisplayBtn btnShow)
    {
        SetMessage(title, message, btnShow, gtTextAlignment.Center, LevelOrientation.HORIZONTAL);
    }

    public void SetMessage(string title, string message, DisplayBtn btnShow, gtTextAlignment alignment)
    {
        SetMessage(title, message, btnShow, alignment, LevelOrientation.HORIZONTAL);
    }


	// Description:
	//	to set this message dialog box
	// Param
    //	title		-> title to add
    //	message		-> message to add
	//	btnShow		-> which button(s) to show
	//	alignment	-> how to align my text
	// Return
	//	None
	public void SetMessage(string title, string message, DisplayBtn btnShow, gtTextAlignment alignment, LevelOrientation orientation)
	{
		m_orientation = orientation;

		// title must not be null, since ToUpper is called on it. It is stored upper-cased, so
		// reading Title back returns the upper-case text.
		m_titleText = title.ToUpper();
        m_msgText = message;
		m_msgAlignment = alignment;
		// Draws at the horizontal positions right away. Show(true) redraws using the chosen
		// orientation, so call Show after SetMessage.
		m_message.Write( m_msgText, 480f,
                                   336f,
                                    m_depth + 2, m_msgAlignment, 1.0f );
        m_title.Write(m_titleText, 480f,
                                   394f,
                                   m_depth + 2, gtTextAlignment.Center, 1.0f);
		m_displayBtn = btnShow;
	}

    public void SetMessage(string message, DisplayBtn btnShow)
    {
        SetMessage( message, btnShow, gtTextAlignment.Center, LevelOrientation.HORIZONTAL);
    }

    public void SetMessage(string message, DisplayBtn btnShow, gtTextAlignment alignment)
    {
        SetMessage( message, btnShow, alignment, LevelOrientation.HORIZONTAL);
    }

	// Description:
	//	to set this message dialog box
	// Param
    //	message		-> message to add
	//	btnShow		-> which button(s) to show
	//	alignment	-> how to align my text
	// Return
	//	None
	public void SetMessage( string message, DisplayBtn btnShow, gtTextAlignment alignment, LevelOrientation orientation )
	{
        // Reuses the last title, already upper-cased, so an earlier title carries over; before any
        // title is set it is the empty string.
        SetMessage(m_titleText, message, btnShow, alignment, orientation);
    }

	// Description:
	//	to show or hide this message dialog box
	// Param
	//	show -> true to show, false to hide
	// Return
	//	None
	public void Show( bool show )
	{
		m_showing = show;
		m_messageBoxBg.hidden = !show;

		m_message.Show( show );
        m_title.Show(show);

		// Both buttons are hidden first, then only the ones m_displayBtn names are shown again, so
		// none is left over from an earlier message.
		m_btnOk.SetHidden( true, true );
        m_btnCancel.SetHidden(true, true);

		if ( show )
		{
			Vector2 scale = Vector2.one;
			Vector2 msgPos = Vector2.zero;
			Vector2 titlePos = Vector2.zero;
			Vector2 itemPos  = Vector2.zero;
			Vector2 boxPos   = Vector2.zero;

			// With NONE orientation, which lasts until the first SetMessage call, all positions
			// stay at zero and the scale at one.
			if( m_orientation == LevelOrientation.HORIZONTAL )
			{
                // message position
				if ( m_msgAlignment == gtTextAlignment.Left )
					msgPos.x = 123f;
				else
					msgPos.x = 480f;

				msgPos.y = 336f;

                // title position
                titlePos.x = 480f;
                titlePos.y = 394f;

				itemPos.x = 480f;
				itemPos.y = 190f;

				boxPos.x = 480f;
				boxPos.y = 320f;

                // panel scale for background image
				scale.x = scale.y = 1.3f;
			}
			else if( m_orientation == LevelOrientation.VERTICAL )
			{
                // message position
                if (m_msgAlignment == gtTextAlignment.Left)
                    msgPos.x = 123f;
                else
                    msgPos.x = 320f;

                msgPos.y = 480f;

                titlePos.x = 320f;
                titlePos.y = 545f;

				itemPos.x = 320f;
				itemPos.y = 366f;

				boxPos.x = 320f;
				boxPos.y = 480f;
			}

            m_title.Write(m_titleText, titlePos.x, titlePos.y, m_depth + 2, gtTextAlignment.Center, 1.0f);
            m_message.Write(m_msgText, msgPos.x, msgPos.y, m_depth + 2, m_msgAlignment, 1.0f);
            m_messageBoxBg.SetScale(scale.x, scale.y);
            m_messageBoxBg.SetPos(boxPos);

            m_btnOk.SetPosition( itemPos.x , itemPos.y );
            m_btnCancel.SetPosition( itemPos.x , itemPos.y );

			switch( m_displayBtn )
			{
			case DisplayBtn.OK:
				m_btnOk.SetHidden( false, true );
				break;
			
			case DisplayBtn.CANCEL:
				m_btnCancel.SetHidden( false, true );
				break;
            case DisplayBtn.YESORNO:
                m_btnOk.SetHidden(false, true);
                m_btnCancel.SetHidden(false, true);
                // YESORNO places the two buttons side by side around the shared itemPos set
                // just above.
                m_btnOk.SetPosition(itemPos.x - 100f, itemPos.y);
                m_btnCancel.SetPosition(itemPos.x + 100f, itemPos.y);
                break;
			}
		}
		else
		{
			// Hiding clears the button choice, so a later Show(true) needs a fresh SetMessage to
			// show any button.
			m_displayBtn = DisplayBtn.NONE;
		}
	}

	public bool IsActive
	{
		get { return m_showing; }
	}

	public DisplayBtn CurrentButton
	{
		get { return m_displayBtn; }
	}
	
	public string Info
	{
		// Setting Info or Title only stores the text; it is drawn on the next SetMessage or
		// Show(true).
		get { return m_msgText; }
		set { m_msgText = value; }
	}

    public string Title
    {
        get { return m_titleText; }
        set { m_titleText = value; }
    }
	
	public void SetParent( GameObject parent )
	{
		m_parentGO.transform.parent = parent.transform;
	}
}
