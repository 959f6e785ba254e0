/*
 * Translates display strings. LT first tries Language's translation, returns Japanese text
 * unchanged, and otherwise looks the text up in a small built-in table. The overloads substitute
 * an argument into the translated text.
 */
using bririlin.unity.util;

namespace system {

//====================================================================
public class KairoText
{
	private const string TRANSLATE_TABLE_0="ｽｷｯﾌﾟ";
	private const string TRANSLATE_TABLE_1="ｽｷｯﾌﾟ";
	private const string TRANSLATE_TABLE_2="戻る";
	private const string TRANSLATE_TABLE_3="戻る";
	
	/// <summary>
	/// Each row holds the source text in column 0 and its translation in column 1.
	/// </summary>
	private static readonly string[][] TRANSLATE_TABLE =new string[][]{
		new string[]{TRANSLATE_TABLE_0,TRANSLATE_TABLE_1},
		new string[]{TRANSLATE_TABLE_2,TRANSLATE_TABLE_3},
	};
	private static bool convertTranslateTable_=false;
	
	// 表示なしのラベル
	public const string TN="";
	
	//==================================================
	// 文字列生成：置換前文字列を登録しておく
	//--------------------------------------------------
	static public string LT(string text){
		string translate=Language.TranslateText(text,true);//翻訳済みなら戻る
		if(translate!=text){return translate;}
		
		if(Language.Japanese()){return text;}// 日本語の場合は終了

		//テーブルで翻訳
		if(!convertTranslateTable_){
			for(int ii=0;ii<TRANSLATE_TABLE.Length;ii++){
				for(int jj=0;jj<TRANSLATE_TABLE[ii].Length; jj++){
					TRANSLATE_TABLE[ii][jj]=StringUtil.Replace(TRANSLATE_TABLE[ii][jj],"\n","<br>");
				}
			}
			convertTranslateTable_=true;
		}
		
		string checkText=StringUtil.Replace(text,"\n","<br>");
		int langIndex=1;
		
		for(int ii=0;ii<TRANSLATE_TABLE.Length;ii++){
			// Rows without a column for the language index are skipped.
			if(langIndex>=TRANSLATE_TABLE[ii].Length){continue;}
			
			if(TRANSLATE_TABLE[ii][0].Equals(checkText)){return TRANSLATE_TABLE[ii][langIndex];}
		}
		
		// Text found nowhere is returned unchanged, with its original newlines.
		return text;
	}

	//==================================================
	// 文字列生成：Language.GetStringより
	//--------------------------------------------------
	static public string LT(string text,string arg){
		// Empty text becomes the marker "<0>" and an empty argument becomes a tab before
		// substitution.
		if(arg.Length==0){arg="\t";}
		if(text.Length==0){text="<0>";}// 空の文字列は値だけを表示
		return StringUtil.Replace(LT(text),arg);
     }

	//------------------------------------------------------
	static public string LT(string text,int arg){
		return LT(text,java.lang.JString.ValueOf(arg));
    }
	
	//------------------------------------------------------
	static public string LT(string text,long arg){
		return LT(text,java.lang.JString.ValueOf(arg));
    }
    
}

}
