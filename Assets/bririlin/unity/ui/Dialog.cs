/*
 * Collects a dialog's type, translated title, message and button labels, and Show hands them to
 * BririlinPlugin.ShowDialog and returns its result. A URL placed after a tab in the message is
 * opened in the browser when that result is 1 or 4.
 */
using System;
using UnityEngine;

namespace bririlin.unity.ui
{
	public class Dialog
	{
		public const int BUTTON_CANCEL = 0x00000002;
		public const int BUTTON_NO     = 0x00000008;
		public const int BUTTON_OK     = 0x00000001;
		public const int BUTTON_YES    = 0x00000004;
		public const int DIALOG_ERROR          = 2;
		public const int DIALOG_INFO           = 0;
		public const int DIALOG_WARNING        = 1;
		public const int DIALOG_YESNO          = 3;
		public const int DIALOG_YESNOCANCEL    = 4;
		
		
		private Font   font_;
		private String title_;
		private String msg_;
		private String[] cmds_;
		private int    background_;
		private int    type_;
		private String url_;
		
		// Constructor
		public  Dialog( int type , String title )
		{
			type_       = type                                ;
			title_      = unity.util.Language.TranslateText( title, true ) ;
			font_       = new Font()                          ;
			msg_ = "" ;
			background_ = Graphics.GetColorOfName( unchecked((int)0xFF000000) ) ;
		}
		// Public Method
		public void SetFont( Font f )
		{
			font_ = f ;
		}
		public void SetText( String msg )
		{
			// Only the text before the first tab is translated and has <br> turned into newlines;
			// the second part is kept raw as the URL, and any further parts are ignored.
			string [] split = unity.util.StringUtil.Split( msg, "\t" );
			msg_ = unity.util.Language.TranslateText(split[0], true);
			msg_ = unity.util.StringUtil.Replace( msg_, "<br>", "\n" );
			// Cleared first so that a URL from an earlier SetText does not carry over.
			url_  = null;
			if(1<split.Length)
			{
				url_ = split[1];
			}
		}
		public void SetButtons( params String[] buttons )
		{
			cmds_ = buttons ;
		}
		public void SetBackground( int c )
		{
			background_ = c ;
		}
		public void SetSoftLabel( int key , String label )
		{
		}
		// 押されたボタンを返す。
		public   int  Show()
		{
			
			// Labels are joined with commas, so {"Yes","No"} gives "Yes,No"; without a SetButtons
			// call, null is passed instead.
			String buttonParams = null;
			if( null != cmds_ )
			{
				buttonParams = "";
				for(int i=0; i<cmds_.Length; i++)
				{
					if(0!=i)
					{
						buttonParams += ",";
					}
					buttonParams += cmds_[i];
				}
			}
			int result;
			result = bririlin.unity.native.BririlinPlugin.ShowDialog( type_, title_, msg_, buttonParams );
			if(null!=url_ )
			{
				// 1 and 4 are the values of BUTTON_OK and BUTTON_YES.
				if( result==1 || result==4 )
				{
					// YES か OKボタンで移動
					unity.ui.Canvas.OpenBrowser(url_) ;
				}	
			}
			return result ;
		}
	}
}
