/*
 * Parses one pipe-separated record into a speaker name, three numeric IDs and an array of talk
 * lines.
 */
using java.lang;
using mySystem.ui;

namespace script
{
	public class TalkData{
		public int ID;
		public int assiID_;
		public int headID;
		public int bodyID;
		public string charName;
		public string[] talkList;

		public void Load(string txt, bool ko = false){
			string[] t = CanvasEx.Split(txt, "|");

			int i = 0;

			charName  = t[i++];
			assiID_   = JInteger.ParseInt(t[i++]);
			headID    = JInteger.ParseInt(t[i++]);
			bodyID    = JInteger.ParseInt(t[i++]);
			// The fifth field gives the talk-line count; lines follow from field six.
			talkList  = new string[JInteger.ParseInt(t[i++])];
			if(ko){
				// With ko, the count field is ignored: 9 fields give 3 lines, read from t[5] to
				// t[7].
				talkList = new string[t.Length - 6];
			}
			for(int j = 0; j < talkList.Length; j++){
				talkList[j] = t[i++];
			}
		}
	}
}
