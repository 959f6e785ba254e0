/*
 * Reveals paged text a few characters at a time, like a typed-out message box. strArray_ holds
 * pages of lines. Process is meant to be called once per frame: it advances a Counter, turns the
 * pass count into how much of the current line (focus_) is visible, applies line-skip, page-skip
 * and page-turn inputs, and returns a state code. DrawString then draws the finished lines from
 * nextMaxLine_ up to focus_, with the partly revealed drawStr_ below them. nextMaxLine_ therefore
 * acts as the scroll position when a page has more lines than maxLine_.
 */
using System;
using mySystem.lib.counter;
using mySystem.ui;
using bririlin.unity.ui;
using java.lang;

namespace mySystem.lib.graphics
{
    /// <summary>
    /// 一文字ずつ描く文章クラス
    /// </summary>
    public class MyString
    {
        /// <summary>
        /// 一行ずつスキップ
        /// </summary>
        public const int ONE_LINE_UP = 0;
        /// <summary>
        /// 全行スキップ
        /// </summary>
        public const int ALL_LINE_UP = 1;
        /// <summary>
        /// 描画中
        /// </summary>
        public const int NOW_PROCESS = 0;
        /// <summary>
        /// 現在のページの描画が終了
        /// </summary>
        public const int ONE_PGAE_OK = 1;
        /// <summary>
        /// 全てのページの描画が終了
        /// </summary>
        public const int ALL_PAGE_OK = 2;

        /// <summary>
        /// カウンター
        /// </summary>
        private Counter count_;
        /// <summary>
        /// 現在参照する文章
        /// </summary>
        private string drawStr_;

        /// <summary>
        /// 描画文字格納する際に使用するフォーカス
        /// </summary>
        private int focus_ = 0;
        /// <summary>
        /// 描画するページのフォーカス
        /// </summary>
        private int pageFocus_ = 0;
        /// <summary>
        /// 一画面で描画できる行数
        /// </summary>
        private int maxLine_ = 0;
        /// <summary>
        /// 描画を開始する行
        /// </summary>
        private int nextMaxLine_ = 0;

        /// <summary>
        /// 文字が入ったString配列
        /// </summary>
        public string[][] strArray_;

        /// <summary>
        /// 更新する高さ
        /// </summary>
        private int updataHeight_ = 0;

        /// <summary>
        /// 一文字描くカウント回数
        /// </summary>
        private int strSpeed_ = 3;

        /// <summary>
        /// 状態コード
        /// </summary>
        public int state_ = 0;

        /// <summary>
        /// mystringクラスのコンストラクタ
        /// </summary>
        /// <param name="str">文章</param>
        /// <param name="updataHeight">更新する高さ</param>
        /// <param name="maxLine">一画面に描ける最大行数</param>
        /// <param name="updataSpeed">カウンターの待ち時間</param>
        public MyString(string[] str, int updataHeight, int maxLine, int updataSpeed)
        {
            // Wraps the given lines as a single page. maxLine_ and nextMaxLine_ keep their field
            // default of 0, and strSpeed_ keeps its initializer value of 3.
            string[][] str2 = { str };
            this.updataHeight_ = updataHeight;
            this.count_ = new Counter(updataSpeed);
            this.drawStr_ = string.Empty;
            this.strArray_ = str2;
            this.focus_ = 0;
            this.pageFocus_ = 0;
        }

        /// <summary>
        /// mystringクラスのコンストラクタ
        /// </summary>
        /// <param name="str">文章</param>
        /// <param name="updataHeight">更新する高さ</param>
        /// <param name="maxLine">一画面に描ける最大行数</param>
        /// <param name="updataSpeed">カウンターの待ち時間</param>
        /// <param name="strSpeed">1文字描くにかかるカウント回数</param>
        public MyString(string[][] str, int updataHeight, int maxLine, int updataSpeed, int strSpeed)
        {
            Init(str, updataHeight, maxLine, updataSpeed, strSpeed);
        }
        /// <summary>
        /// mystringクラスのコンストラクタ
        /// </summary>
        /// <param name="str">文章</param>
        /// <param name="updataHeight">更新する高さ</param>
        /// <param name="maxLine">一画面に描ける最大行数</param>
        /// <param name="updataSpeed">カウンターの待ち時間</param>
        public MyString(string[][] str, int updataHeight, int maxLine, int updataSpeed)
        {
            Init(str, updataHeight, maxLine, updataSpeed, 3);
        }
        /// <summary>
        /// stringクラスの初期化
        /// </summary>
        /// <param name="str">文章</param>
        /// <param name="updataHeight">更新する高さ</param>
        /// <param name="maxLine">一画面に描ける最大行数</param>
        /// <param name="updataSpeed">カウンターの待ち時間</param>
        /// <param name="strSpeed">1文字描くにかかるカウント回数</param>
        private void Init(string[][] str, int updataHeight, int maxLine, int updataSpeed, int strSpeed)
        {
            this.updataHeight_ = updataHeight;
            this.count_ = new Counter(updataSpeed);
            this.drawStr_ = string.Empty;
            this.strArray_ = str;
            this.focus_ = 0;
            this.pageFocus_ = 0;
            this.maxLine_ = maxLine;
            this.nextMaxLine_ = 0;
            this.strSpeed_ = strSpeed;
        }

        /// <summary>
        /// stringクラスの処理。毎回呼んでください
        /// </summary>
        /// <param name="one_LineSkip">一行ずつスキップ</param>
        /// <param name="all_LineSkip">全行スキップ</param>
        /// <param name="nextPageFlag">次ページ処理</param>
        /// <returns>状態コード</returns>
        public int Process(bool one_LineSkip, bool all_LineSkip, bool nextPageFlag)
        {
            // Line skip marks one more line as fully shown. Once focus_ reaches maxLine_, the view
            // scrolls by one line, capped so the last maxLine_ lines stay on screen; for example,
            // 5 lines with maxLine_ 3 cap nextMaxLine_ at 2.
            if (one_LineSkip)
            {
                this.focus_++;
                if (this.maxLine_ <= this.focus_)
                {
                    this.nextMaxLine_++;
                    if (this.strArray_[this.pageFocus_].Length - this.maxLine_ <= this.nextMaxLine_)
                    {
                        this.nextMaxLine_ = this.strArray_[this.pageFocus_].Length - this.maxLine_;
                    }
                }
            }
            if (all_LineSkip)
            {
                // With maxLine_ 0 there is no scrolling window, so the whole page is revealed at
                // once. Otherwise the reveal point and the scroll both advance by one screenful,
                // and the scroll gets the same cap as a single-line skip.
                if (this.maxLine_ == 0)
                {
                    focus_ = strArray_[pageFocus_].Length;
                }
                else
                {
                    focus_ += this.maxLine_;
                    this.nextMaxLine_ += this.maxLine_;
                    if (this.strArray_[this.pageFocus_].Length - this.maxLine_ <= this.nextMaxLine_)
                    {
                        this.nextMaxLine_ = this.strArray_[this.pageFocus_].Length - this.maxLine_;
                    }
                }
            }
            // Any skip discards the partly typed line and restarts the counter, so the next line
            // types from its first character. focus_ is clamped to the page length because a skip
            // can overshoot it.
            if (one_LineSkip || all_LineSkip)
            {
                this.drawStr_ = string.Empty;
                this.count_.ResetPassCount();
                this.count_.ResetNextTime();
                if (this.focus_ >= this.strArray_[this.pageFocus_].Length)
                {
                    this.focus_ = this.strArray_[this.pageFocus_].Length;
                }
            }
            if (this.strArray_.Length > 0 && this.focus_ < this.strArray_[this.pageFocus_].Length)
            {
                this.count_.Count();
                // The visible character count grows with the counter: with strSpeed_ 3 and a pass
                // count of 2, six characters of the line are shown.
                int num = this.count_.GetPassCount() * this.strSpeed_;
                string str = java.lang.JString.New(this.strArray_[this.pageFocus_][this.focus_]);
                // A page-turn request while typing finishes the page at once. focus_ jumps to the
                // last line and num is set to that line's full length, so the branch below
                // completes it and focus_ ends at the page length. The page itself only turns on a
                // later call that also has the flag set.
                if (nextPageFlag)
                {
                    this.focus_ = this.strArray_[this.pageFocus_].Length - 1;
                    this.drawStr_ = str;
                    num = StringEx.Length(str);
                }
                // While the line is still typing, its prefix is shown. Otherwise the line is
                // complete: the counter restarts and focus_ moves on, so DrawString draws that
                // line as a finished one.
                if (num < StringEx.Length(str))
                {
                    this.drawStr_ = StringEx.SubstringJ(str, 0, num);
                }
                else
                {
                    this.drawStr_ = string.Empty;
                    this.count_.ResetPassCount();
                    this.count_.ResetNextTime();
                    this.focus_++;
                }
                if (this.strArray_[this.pageFocus_].Length <= this.focus_)
                {
                    this.focus_ = this.strArray_[this.pageFocus_].Length;
                }
            }
            else
            {
                // The current page is fully revealed. A page turn resets typing and scrolling and
                // moves to the next page; past the last page, pageFocus_ stays on the last page
                // and ALL_PAGE_OK is returned.
                if (nextPageFlag)
                {
                    this.drawStr_ = string.Empty;
                    this.count_.ResetPassCount();
                    this.count_.ResetNextTime();
                    this.focus_ = 0;
                    this.nextMaxLine_ = 0;
                    this.pageFocus_++;
                    if (this.strArray_.Length <= this.pageFocus_)
                    {
                        this.pageFocus_ = this.strArray_.Length - 1;
                        this.state_ = ALL_PAGE_OK;
                        return ALL_PAGE_OK;
                    }
                }
                // This code is returned both while waiting on a finished page and right after
                // turning to a new page; typing on the new page starts with the next call.
                this.state_ = ONE_PGAE_OK;
                return ONE_PGAE_OK;
            }
            // state_ always mirrors the code just returned.
            this.state_ = NOW_PROCESS;
            return NOW_PROCESS;
        }
        /// <summary>
        /// mystringクラスの処理。毎回呼んでください
        /// </summary>
        /// <param name="x">描画するX座標</param>
        /// <param name="y">描画するY座標</param>
        /// <returns>現在のページを描き終えていればtrue</returns>
        public bool DrawString(Graphics g, int x, int y, int anchor = 1)
        {
            Canvas c = Canvas.GetInstance();

            bool flag = false;
            // With no pages, the page is reported as finished without drawing anything.
            if (this.strArray_.Length == 0)
            {
                return true;
            }
            int offsetY = 0;
            int page = this.pageFocus_;
            // A pageFocus_ past the end is treated as the last page and counts as finished.
            if (this.strArray_.Length <= page)
            {
                flag = true;
                page = this.strArray_.Length - 1;
            }

            for (int i = this.nextMaxLine_; i < this.focus_; i++)
            {
                // nextMaxLine_ can be negative when a page has fewer lines than maxLine_, because
                // its cap is Length - maxLine_; those indices are skipped.
                if (0 <= i)
                {
                    GraphicsEx.DrawStringEx(g, strArray_[page][i], x, y + offsetY, anchor);
                    offsetY += this.updataHeight_;
                }
            }
            if (this.drawStr_ != string.Empty)
            {
                GraphicsEx.DrawStringEx(g, this.drawStr_, x, y + offsetY, anchor);
            }
            // Returns true once every line of the page has been revealed, the same condition under
            // which Process stops typing.
            if (this.strArray_[page].Length <= this.focus_)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 描画状態を初期化
        /// </summary>
        public void Reset()
        {
            // Restarts the current page from its first line; pageFocus_ is left unchanged.
            this.drawStr_ = string.Empty;
            this.focus_ = 0;
            this.nextMaxLine_ = 0;
            this.count_.ResetPassCount();
            this.count_.ResetNextTime();
        }
        /// <summary>
        /// 描画している文字を返します
        /// </summary>
        /// <returns>描画中の文字列</returns>
		public string GetString()
		{
			// Holds only the partly revealed line, so it is empty between lines and once the page
			// is complete.
			return this.drawStr_;
		}
	}
}
