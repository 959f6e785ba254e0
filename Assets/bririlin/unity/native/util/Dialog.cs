using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Text;
using bririlin.unity.ui;
using bririlin.common.cfg;
using UnityEngine;
namespace bririlin.unity.native.util {
	public static class Dialog
	{
		/// <summary>
		/// Editor only. It runs UnityDialogs.exe on the UI thread and returns its decoded output
		/// tokens. Outside the editor, or when the editor type cannot be loaded, it returns null.
		/// </summary>
		public static string[] ShowUnityDialog(params object[] args) {
			return (string[])IApplication.GetCurrentApp().RunOnUiThread(
				delegate() {
					if( Config.UNITY_EDITOR ) {
						string  sCmdLine = "";
						Type  tWinEditor = System.Type.GetType ("UnityEditor.EditorWindow, UnityEditor.dll");
						if(tWinEditor==null) {
							return null;	// can't call official API from external assembly
						} else {
							Assembly aWinEditor = tWinEditor.Assembly;
							Type  tEditorWindow = aWinEditor.GetType ("UnityEditor.EditorWindow");
							Type  tGameView     = aWinEditor.GetType ("UnityEditor.GameView");
							
							var method  = tEditorWindow.GetMethod("GetWindow", new Type[]{typeof(Type)});
							var object1 = method.Invoke(null, new object[] { tGameView });
							
							var pos = (Rect)tEditorWindow.GetProperty("position").GetValue(object1, null);
							// The first argument is the Game view position as x,y. Each caller
							// argument follows, quoted.
							sCmdLine = ((int)pos.center.x) + "," + ((int)(pos.center.y + 80));
						}
						for (int i = 0; i < args.Length; i++) {
							sCmdLine += " ";
							sCmdLine += QuoteArgument(args[i].ToString());
						}
						var proc = new Process();
						proc.StartInfo.FileName = "UnityDialogs.exe";
						proc.StartInfo.UseShellExecute = false;
						proc.StartInfo.RedirectStandardOutput = true;
						proc.StartInfo.RedirectStandardInput = false;
						proc.StartInfo.Arguments = sCmdLine; // コマンドライン引数を設定
						proc.Start();
						var stm = proc.StandardOutput.BaseStream;
						// 一応動的バッファを取る
						var ms = new System.IO.MemoryStream();
						// All of stdout is read before WaitForExit, so a child that fills the pipe
						// cannot block both processes.
						while (true) {
							int c = stm.ReadByte();
							if (c == -1) {
								break;
							}
							ms.WriteByte((byte)c);
						}
						// ﾊﾞｯﾌｧ取得
						var ret = ms.ToArray();
						stm.Read(ret, 0, ret.Length);
						// 終了待ち
						proc.WaitForExit();

						proc.Close();
						// The output is decoded as code page 932.
						string sOutput = Encoding.GetEncoding(932 /*"shift_jis"*/).GetString(ret);
						// Output consisting of a single NUL character makes the whole result null.
						if (sOutput == "\0")
							return null;
						// Tokens are split on spaces and then percent-decoded, so values
						// containing spaces must arrive escaped. A token that is a single NUL
						// becomes null.
						string[] aOutput  = sOutput.Split(new char[]{' '});
						for( int i=0; i<aOutput.Length; i++) {
							aOutput[i] = aOutput[i].Trim(new char[]{'\"'});
							if( aOutput[i] == "\0" ) {
								aOutput[i] = null;
							} else {
								aOutput[i] = Uri.UnescapeDataString( aOutput[i] );
							}
						}
						return aOutput;
					} else {
						return null;
					}
				}
			, true);
		}

		// コマンドライン引数として安全に引用符で囲む
		private static string QuoteArgument(string arg) {
			// Follows the usual Windows command-line parsing rules. Backslashes before a quote are
			// doubled plus one, and backslashes before the closing quote are doubled; others stay
			// literal. Example: a\"b becomes "a\\\"b", and C:\dir\ becomes "C:\dir\\".
			StringBuilder buf = new StringBuilder();
			buf.Append('"');
			int backslashes = 0;
			foreach (char ch in arg) {
				if (ch == '\\') {
					backslashes++;
					continue;
				}
				if (ch == '"') {
					buf.Append('\\', backslashes * 2 + 1);
				} else {
					buf.Append('\\', backslashes);
				}
				backslashes = 0;
				buf.Append(ch);
			}
			buf.Append('\\', backslashes * 2);
			buf.Append('"');
			return buf.ToString();
		}
	}
}
