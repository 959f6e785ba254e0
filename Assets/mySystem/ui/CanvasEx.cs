/*
 * Adds static helpers, mostly Canvas extension methods, for random integers from one shared
 * JRandom, integer sine and cosine from a 0–90 degree sine table scaled by 10000, truncated
 * degree/radian conversion, key checks, dialogs and string work. Before splitting, the string
 * helpers convert <br> and newline markers in English mode. Lines are wrapped by display width,
 * with full-width characters counting double, and packed into pages of a fixed row count. The
 * result is the page-by-line array shape that MyString takes. CommaSeparate formats numbers with
 * thousands separators.
 */
using java.lang;
using java.util;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.math;
using bririlin.unity.ui;
using bririlin.unity.util;
using mySystem.resource;
using form;

namespace mySystem.ui {
    /// <summary>
    /// Canvasの拡張
    /// </summary>
    public static class CanvasEx {
        /// <summary>
        /// 画面横幅
        /// </summary>
        public const int DISPLAY_AREA_WIDTH = 240;
        /// <summary>
        /// 画面縦幅
        /// </summary>
        public const int DISPLAY_AREA_HEIGHT = 240;
        /// <summary>
        /// A single generator is shared by every random helper in this class, so their draws
        /// interleave in one sequence.
        /// </summary>
        private static JRandom m_Rand = new JRandom();

        //0～90度のsinの値を10000倍した整数
        private static readonly int[] sin_angle = new int[] { 0, 175, 349, 523, 698, 872, 1045, 1219, 1392, 1564, 1736, 1908, 2079, 2250, 2419, 2588, 2756, 2924, 3090, 3256, 3420, 3584, 3746, 3907, 4067, 4226, 4384, 4540, 4695, 4848, 5000, 5150, 5299, 5446, 5592, 5736, 5878, 6018, 6157, 6293, 6428, 6561, 6691, 6820, 6947, 7071, 7193, 7314, 7431, 7547, 7660, 7771, 7880, 7986, 8090, 8192, 8290, 8387, 8480, 8572, 8660, 8746, 8829, 8910, 8988, 9063, 9135, 9205, 9272, 9336, 9397, 9455, 9511, 9563, 9613, 9659, 9703, 9744, 9781, 9816, 9848, 9877, 9903, 9925, 9945, 9962, 9976, 9986, 9994, 9998, 10000 };


        /// <summary>
        /// 0～範囲の間からランダムな整数を得る
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="range">範囲</param>
        /// <returns>ランダムな整数</returns>
        public static int GetRand(this Canvas c, int range) {
            // The result takes the sign of NextInt's value, so it lies strictly between -range and
            // range; a range of 0 throws DivideByZeroException.
            return m_Rand.NextInt() % (range);
        }
        /// <summary>
        /// 自然数をランダムに得る
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="range">範囲</param>
        /// <returns>ランダムな自然数</returns>
        public static int GetRandInt(this Canvas c, int range) {
            // Guards the zero range. The absolute value of the remainder then yields 0..|range|-1.
            if (range == 0) {
                return 0;
            }
            return JMath.Abs(m_Rand.NextInt() % range);
        }
        /// <summary>
        /// 範囲１、２の間からランダムな整数を得る
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="range1">範囲１</param>
        /// <param name="range2">範囲２</param>
        /// <returns>ランダムな整数</returns>
        public static int GetRand(this Canvas c, int range1, int range2) {
            // Equal bounds need no draw. Two negative bounds are mirrored onto positives and the
            // result negated, so (-5, -2) draws from 2..5.
            if (range1 == range2) {
                return range1;
            }
            if (range1 < 0 && range2 < 0) {
                return -GetRand(c, -range1, -range2);
            }
            int i = 0;
            //もし負の値が入力されても、最小値まで返す
            int rangeMax = 0;
            int rangeMin = 0;
            // The bounds may come in either order.
            if (range1 >= range2) {
                rangeMax = range1;
                rangeMin = range2;
            }
            else if (range1 <= range2) {
                rangeMax = range2;
                rangeMin = range1;
            }
            // Rejection sampling draws over -M..M, where M is the larger absolute bound, and
            // retries until the value lies in [min, max]. For (-2, 5), M is 5, draws fall in -5..5
            // via % 6, and anything below -2 is redrawn. Negative candidates exist only because
            // GetRand keeps NextInt's sign.
            while (true) {
                i = GetRand(c, (JMath.Abs(rangeMax) > JMath.Abs(rangeMin) ? JMath.Abs(rangeMax) : JMath.Abs(rangeMin)) + 1);
                if (rangeMin <= i && i <= rangeMax) {
                    break;
                }
            }
            return i;
        }
        /// <summary>
        /// 範囲１、２の間の整数をランダムに並べた配列を得る
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="range1">範囲１</param>
        /// <param name="range2">範囲２</param>
        /// <returns>ランダムに並べた整数の配列</returns>
        public static int[] GetRangeRandArray(this Canvas c, int range1, int range2) {
            // Returns a shuffled array of every integer between the two bounds inclusive; equal
            // bounds return null.
            if (range1 == range2) {
                return null;
            }
            int i = range1;
            int j = range2;
            if (i < 0) {
                i *= -1;
            }
            if (j < 0) {
                j *= -1;
            }
            //強制的に変換した変数よりも確保する配列の数を求める
            int len = i + j;
            // Same-sign bounds count |i - j| steps, while mixed signs or a zero bound count
            // |range1| + |range2|. The arrays get one extra slot so both ends fit: 1..3 gives len
            // 2 and three slots, and -2..3 gives len 5 and six slots.
            if ((0 < range1 && 0 < range2) || (range1 < 0 && range2 < 0)) {
                if (i < j) {
                    len = j - i;
                }
                else {
                    len = i - j;
                }
            }
            int[] list = new int[len+1];
            int[] rand = new int[len+1];
            // One below the lower bound is never in the list, so it serves as the marker for
            // entries already taken.
            int max = 0;
            if (range1 < range2) {
                max = range1 - 1;
            }
            else {
                max = range2 - 1;
            }
            int k = 0;
            if (range1 < range2) {
                for (int l = range1; l <= range2; l++) {
                    list[k] = l;
                    k++;
                }
            }
            else {
                for (int m = range2; m <= range1; m++) {
                    list[k] = m;
                    k++;
                }
            }
            // A positive upper bound is raised by one for drawing. A draw that matches no list
            // entry leaves num at 0, so list[0] is tried instead. For 1..3, draws cover 1..4, and
            // a 4 falls back to the entry 1.
            k = 0;
            if (range1 < range2 && 0 < range2) {
                range2++;
            }
            if (range2 < range1 && 0 < range1) {
                range1++;
            }
            while (true) {
                int temp = GetRand(c, range1, range2);
                int num = 0;
                for (int i2 = 0; i2 < list.Length; i2++) {
                    if (temp == list[i2]) {
                        num = i2;
                        break;
                    }
                }
                // Each untaken value is copied to the next free slot of rand and then marked as
                // taken. The loop ends once every slot is filled.
                if (list[num] != max) {
                    rand[k] = list[num];
                    list[num] = max;
                    k++;
                }
                if (k >= list.Length) {
                    break;
                }
            }
            return rand;
        }
        /// <summary>
        /// ルートを取得
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="d">数</param>
        /// <returns>平方根</returns>
        public static int Sqrt(this Canvas c, int d) {
            // The square root is truncated toward zero.
            return (int)FastMath.Sqrt(d);
        }
        /// <summary>
        /// 現在のプロセスを取得
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <returns>現在のフォーム</returns>
        public static MyFormBase GetExeProcess(this Canvas c) {
            // Throws InvalidCastException if the current form is not a MyFormBase.
            return (MyFormBase)FormManager.GetInstance().GetCurrentForm();
        }
        /// <summary>
        /// sin関数
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="angle">角度</param>
        /// <returns>10000倍したsinの値</returns>
        public static int Sin(this Canvas c, int angle) {
            // Negative angles are mapped to the equivalent positive angle: -30 becomes 30, then
            // 360 * 1 - 30 = 330.
            if (angle < 0) {
                angle = -angle;
                int turns = angle / 360 + 1;
                angle = 360 * turns - angle;
            }
            // The angle is reduced to 0..179 within a half turn, 91..179 is folded back onto
            // 89..1, and the result is negated on odd half turns. 330 gives halfTurns 1 and 150,
            // which folds to 30, so the result is the negated table value at index 30.
            int halfTurns = angle / 180;
            angle -= halfTurns * 180;
            if (angle > 90) {
                angle = 90 - (angle - 90);
            }
            if (halfTurns % 2 == 0) {
                return sin_angle[angle];
            }
            if (halfTurns % 2 == 1) {
                return -sin_angle[angle];
            }
            return 0;
        }
        /// <summary>
        /// cos関数
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="angle">角度</param>
        /// <returns>10000倍したcosの値</returns>
        public static int Cos(this Canvas c, int angle) {
            // Uses the identity cos(a) = sin(a + 90), so it shares Sin's table and normalisation.
            return Sin(c, angle + 90);
        }
        /// <summary>
        /// ラジアンに変換
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="angle">角度</param>
        /// <returns>ラジアン</returns>
        public static int ChangeRad(this Canvas c, int angle) {
            // Integer fixed point with π taken as 314/100, truncated to whole radians: 180 gives
            // 56520 / 18000 = 3.
            return (angle * 314) / 18000;
        }
        /// <summary>
        /// 角度に変換
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="angle">ラジアン</param>
        /// <returns>角度</returns>
        public static int ChangeUnRad(this Canvas c, int angle) {
            // Also truncated: 3 gives 54000 / 314 = 171, so a round trip from 180 degrees lands on
            // 171.
            return (angle * 18000) / 314;
        }

        /// <summary>
        /// These three wrappers forward to CheckKeyState, CheckKeyPulse and CheckKeyRepeat, in that
        /// order.
        /// </summary>
        public static bool GetKeyA(this Canvas c, int k) {
            return c.CheckKeyState(k);
        }
        public static bool GetKeyD(this Canvas c, int k) {
            return c.CheckKeyPulse(k);
        }
        public static bool GetKeyDtoA(this Canvas c, int k) {
            return c.CheckKeyRepeat(k);
        }
        /// <summary>
        /// key wait timeの処理
        /// </summary>
        /// <param name="c">Canvasクラス</param>
        /// <param name="k">key</param>
        /// <returns>常に1</returns>
        public static int GetKeyWaitTime(this Canvas c, int k) {
            return 1;
        }

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="message">メッセージ</param>
        public static int ShowDialog(string title, string message) {
            return ShowDialog(0, title, message);
        }
        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <param name="type">ダイアログ種類</param>
        /// <param name="title">タイトル</param>
        /// <param name="message">メッセージ</param>
        public static int ShowDialog(int type, string title, string message) {
            // Polls every 100 ms while bit 0 of the keypad state is set, and only then builds the
            // dialog; a ThreadAbortException is caught around each sleep. Returns whatever
            // Dialog.Show returns.
            while ((Canvas.GetInstance().GetKeypadState() & 1) != 0) {
                try {
                    JThread.Sleep(100);
                }
                catch (System.Threading.ThreadAbortException) { }
            }

            Dialog d = new Dialog(type, title);
            d.SetText(message);

            return d.Show();
        }

        /// <summary>
        /// 文字列を分割
        /// </summary>
        /// <param name="value">分割する文字列</param>
        /// <param name="sep">分割する記号</param>
        /// <returns>分割された文字列</returns>
        public static string[] Split(string value, string sep) {
            // Converts markers for English mode first, then splits with trim on and the
            // zero-length and escape options off.
            value = SplitConv(value, sep);
            return StringUtil.Split(value, sep, true, false, false);
        }
        /// <summary>
        /// 文字列をゼロ文字かどうかで分割
        /// </summary>
        /// <param name="value">分割する文字列</param>
        /// <param name="sep">分割する記号</param>
        /// <param name="zeroSkip">これがtrueならゼロ文字を含まない</param>
        /// <param name="conv">必要であればconvert処理を行う。</param>
        /// <returns>分割された文字列</returns>
        public static string[] Split(string value, string sep, bool zeroSkip, bool conv = true) {
            if (conv) {
                value = SplitConv(value, sep);
            }

            return StringUtil.Split(value, sep, true, zeroSkip, false);
        }
        /// <summary>
        /// ゼロ文字かどうかで分割
        /// </summary>
        /// <param name="text">分割する文字列</param>
        /// <param name="sep">区切記号</param>
        /// <param name="trim">前後の空白文字を取り除くかどうかを指定する</param>
        /// <param name="excludeZeroLength">長さ0の文字列を除外するかどうかを指定します。</param>
        /// <param name="escape">エスケープ文字のみで構成された文字列かどうかを判断する値</param>
        /// <param name="conv">必要であればconvert処理を行う。</param>
        /// <returns>分割された文字列</returns>
        public static string[] Split(string text, string sep, bool trim, bool excludeZeroLength, bool escape, bool conv = true) {
            if (conv) {
                text = SplitConv(text, sep);
            }
            return StringUtil.Split(text, sep, trim, excludeZeroLength, escape);
        }

        /// <summary>
        /// 文字を英語化して処理を行うかを判断する
        /// </summary>
        /// <param name="value">分割する文字列</param>
        /// <param name="sep">区切記号</param>
        /// <returns>分割する文字列</returns>
        public static string SplitConv(string value, string sep) {
            // Outside English mode the text is returned unchanged. Splitting on a newline turns
            // each <br> into a newline, and splitting on <br> turns each newline into <br>, so
            // either marker breaks lines.
            if (!Language.English()) {
                return value;
            }
            if (sep.Equals("\n")) { //一行
                return Replace(value, "<br>", "\n");
            }
            else if (sep.Equals("<br>")) {
                return Replace(value, "\n", "<br>");
            }
            else {
                return value;
            }
        }
        /// <summary>
        /// エスケープを行う
        /// </summary>
        /// <param name="text">エスケープしたい文字列</param>
        /// <returns>エスケープした文字列</returns>
        public static string Escape(string text) {
            return StringUtil.Escape(text);
        }
        /// <summary>
        /// 数値のソート
        /// </summary>
        /// <param name="data">ソートしたデータ</param>
        /// <param name="target">ソート対象</param>
        /// <param name="upOrDown">並び替える方向</param>
        /// <returns>数値のソート</returns>
        public static int[][] QSort(int[][] data, int target, bool upOrDown) {
            return BririlinMath.QSort(data, target, upOrDown);
        }
        /// <summary>
        /// 文字列置換処理
        /// </summary>
        /// <param name="value">置換したい文字列</param>
        /// <param name="args">置換後後文字列</param>
        /// <returns>文字列置換した文字列</returns>
        public static string Replace(string value, string args) {
            return StringUtil.Replace(value, args);
        }
        /// <summary>
        /// 文字列置換処理
        /// </summary>
        /// <param name="value">置換したい文字列</param>
        /// <param name="oldStr">置換される文字</param>
        /// <param name="newStr">指定した後文字</param>
        /// <returns>文字列置換した文字列</returns>
        public static string Replace(string value, string oldStr, string newStr) {
            return StringUtil.Replace(value, oldStr, newStr);
        }
        /// <summary>
        /// 文字列を分割し、指定した横幅で折り返してページごとの配列に挿入
        /// </summary>
        /// <param name="s">分割する文字列</param>
        /// <param name="row">行数</param>
        /// <param name="width">横幅</param>
        /// <returns>ページごとに分割した文字列</returns>
        public static string[][] ToStrCustomArray(string[] s, int row, int width) {
            // Wraps each input line to the given width and groups the wrapped lines into pages of
            // at most row lines. A <page> marker also ends a page and is itself dropped. A null
            // input line becomes one empty line, as does an empty string.
            if (s == null) {
                return null;
            }
            Vector vVector = new Vector(row);
            Vector vVector2 = new Vector();
            string[][] arrayList = null;

            for (int i = 0; i < s.Length; i++) {
                int j;
                string s2 = s[i];
                if (s2 == null) {
                    vVector.AddElement(string.Empty);
                }
                else {
                    string br = "<page>";
                    if (s2.IndexOf("<page>", 0) != -1) {
                        br = "<page>";
                    }

                    do {
                        int pageFlag = s2.IndexOf(br, 0);
                        bool ispageFlag = false;
                        j = CanvasEx.GetStrLenIndex(s2, width);
                        int tempJ = j;
                        // If the marker falls within this wrapped segment, the line is cut at the
                        // marker and resumes after it, not at the wrap point.
                        if ((pageFlag >= 0) && (j > pageFlag)) {
                            j = pageFlag;
                            tempJ = pageFlag + StringEx.Length(br);
                            ispageFlag = true;
                        }
                        if (j < StringEx.Length(s2)) {
                            vVector.AddElement(StringEx.SubstringJ(s2, 0, j));
                            s2 = StringEx.SubstringJ(s2, tempJ);
                        }
                        else {
                            vVector.AddElement(s2);
                            s2 = string.Empty;
                        }
                        // Pages are flushed into row-sized arrays. A short page leaves nulls only
                        // at its end, because CopyInto fills from the front.
                        if (ispageFlag || (vVector.Size() >= row)) {
                            string[] str5 = new string[row];
                            vVector.CopyInto(str5);
                            vVector2.AddElement(str5);
                            vVector.RemoveAllElements();
                        }
                    } while (!string.Empty.Equals(s2));
                }
            }

            // Flushes the last partial page.
            if (vVector.Size() != 0) {
                string[] str7 = new string[row];
                vVector.CopyInto(str7);
                vVector2.AddElement(str7);
                vVector.RemoveAllElements();
            }

            // Each page is shrunk to its non-null lines. Since nulls sit only at the end, copying
            // by the same index l fills the shrunk array exactly.
            arrayList = new string[vVector2.Size()][];
            for (int i = 0; i < vVector2.Size(); i++) {
                string[] strArray2 = (string[])vVector2.ElementAt(i);
                int index = 0;
                for (int k = 0; k < strArray2.Length; k++) {
                    if (strArray2[k] != null) {
                        index++;
                    }
                }

                arrayList[i] = new string[index];
                for (int l = 0; l < strArray2.Length; l++) {
                    if (strArray2[l] != null) {
                        arrayList[i][l] = JString.New(strArray2[l]);
                    }
                }
            }

            return arrayList;
        }
        /// <summary>
        /// 渡された文字分割した数
        /// </summary>
        /// <param name="s">分割する文字</param>
        /// <param name="n">分割数</param>
        /// <returns>折り返す位置</returns>
        public static int GetStrLenIndex(string s, int n) {
            // Width is counted in full-width characters: the budget is twice n, single-byte
            // characters cost 1 and others cost 2. Returns the index of the first character that
            // no longer fits; with n 3, "abcdefgh" gives 6 and four full-width characters give 3.
            int stringLength = StringEx.Length(s);
            int remainingWidth = n * 2;
            for (int i = 0; i < stringLength; i++) {
                if (IsSimpleChara(StringEx.CharAt(s, i))) {
                    remainingWidth--;
                }
                else {
                    remainingWidth -= 2;
                }
                if (remainingWidth < 0) {
                    return i;
                }
            }

            return stringLength;
        }
        /// <summary>
        /// 1byt文字かどうかを判断する
        /// </summary>
        /// <param name="c">判断する文字</param>
        /// <returns>1byte文字ならtrue</returns>
        public static bool IsSimpleChara(char c) {
            // Matches printable ASCII 32..126 or the halfwidth forms U+FF61..U+FF9F; control
            // characters count as double width.
            return ((c < 127) && (c >= ' ')) || ((c > 65376) && (c <= 65439));
        }
        /// <summary>
        /// Formats with a comma before every third digit from the right, so -1234567 gives
        /// -1,234,567.
        /// </summary>
        public static string CommaSeparate(long value) {
            bool minus = value < 0;
            if (minus) {
                value = -value;
            }

            string v = string.Empty + value;
            string ret = string.Empty;
            int basen = 0;
            int length = StringEx.Length(v);
            // Builds the string right to left. basen counts the digits already placed, so a comma
            // is prepended before the 4th, 7th and later such digits.
            for (int i = length - 1; i >= 0; i--) {
                if (basen > 0) {
                    if ((basen % 3) == 0) {
                        ret = ',' + ret;
                    }
                }

                ret = StringEx.CharAt(v, i) + ret;

                basen++;
            }
            if (minus) {
                ret = "-" + ret;
            }
            return ret;
        }
    }
}
