/*
 * Builds dialog forms from a message and tab-separated button labels: the factory methods create
 * the form, mark it as a dialog, fill its text and buttons through InitDialog, and may preset the
 * selection. The lifecycle overrides only defer to the base form and report success.
 */
using System;

using bririlin.unity.ui;
using bririlin.unity.util;
using UnityEngine;

namespace form
{
    public class SubForm : MyFormBase
    {

        public const int TYPE_TALK   = 0;
        public const int TYPE_DIALOG = 1;

        private int     cursorPressCnt_;

        public bool    untilActiveHide_;

        /// <summary>
        /// Index of the selected button; InitDialog resets it to 0.
        /// </summary>
        public int  select_;
        private int select2_;
        private int select3_;
        private int select4_;

        public int type_;
        private int x_, y_;
        private string text_;
        private string[] selectButtons_;

        internal SubForm(int id)
            : base(id)
        {
        }

        public override bool Init()
        {
            base.Init();
            return true;
        }

        public override bool Update()
        {
            base.Update();
            return true;
        }

        public override void Draw(bririlin.unity.ui.Graphics g)
        {
            base.Draw(g);
        }

        public override bool Resume()
        {
            base.Resume();
            return true;
        }

        public override bool Finish()
        {
            base.Finish();
            return true;
        }

        public void InitDialog(string text, string buttons) {
            x_ = 0;
            y_ = 0;
            select_ = 0;
            text_ = text;
            // An empty label string is replaced by one fixed default label before splitting.
            if (buttons.Length == 0) {
                buttons = "了解";
            }
            // For example, "Yes\tNo" gives two buttons.
            selectButtons_ = StringUtil.Split(buttons, "\t");
        }

        public static SubForm MakeDialog(string text, string buttons)
        {

            SubForm form = new SubForm(0);
            form.type_ = TYPE_DIALOG;
            form.InitDialog(text, buttons);
            return form;
        }

        public static SubForm MakeDialog(string text)
        {

            // An empty button string leads InitDialog to use the single default label.
            SubForm form = MakeDialog(text, string.Empty);
            return form;
        }


        public static SubForm MakeDialog(string text, string buttons, int defaultSelect)
        {

            SubForm form = MakeDialog(text, buttons);
            // Set after InitDialog, which would otherwise reset it to 0; the value is not checked
            // against the button count.
            form.select_ = defaultSelect;
            return form;
        }

    }
}
