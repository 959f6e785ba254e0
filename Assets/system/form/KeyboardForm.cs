/*
 * A text-entry form that, on its first Update, builds a MainPanel from the title, initial text and
 * length limit, calls Show, records the outcome and pops itself. A non-null Show result becomes
 * resultText_ with isChange_ set to true. Otherwise resultText_ keeps the initial text and
 * isChange_ stays false, so callers read both fields after the form is gone.
 */
using System;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.surface;

using global::form;
using panel;

namespace system.form
{
public class KeyboardForm : MyFormBase
{

    // プロパティ
    public static int FORMID_KEYBOARD = 910;

    public int frame_;

    /// <summary>
    /// Stays -1 unless MakeKeyboardForm sets it.
    /// </summary>
    public int inputID_;

    private string title_;
    private string text_;
    private int maxLength_;
    public string resultText_;
    public bool isChange_;

    public KeyboardForm()
        : base(FORMID_KEYBOARD)
    {
        inputID_ = -1;
        resultText_ = null;
        isChange_ = false;
    }
    
    public override string ToString()
    {
        return "KeyboardForm";
    }


    /// <summary>
    /// The only place that sets title_, text_ and maxLength_, which the constructor leaves unset.
    /// </summary>
    public static KeyboardForm MakeKeyboardForm(int inputID, string title, string text, int maxLength)
    {

        return new KeyboardForm() {
            inputID_ = inputID,
            title_ = title,
            text_ = text,
            maxLength_ = maxLength
        };

    }

    
    public override bool Init()
    {
        base.Init();
        apdat_ = main.AppData.GetInstance();
        canvas_ = Canvas.GetInstance();

        formMan_ = FormManager.GetInstance();

        frame_ = 0;

        SetSoftLabel(string.Empty, string.Empty);

        return true;
    }

    override public bool Update()
    {
        base.Update();
        // The modulo wraps frame_ to 0 instead of letting it overflow past Int32.MaxValue.
        frame_ = (frame_ + 1) % Int32.MaxValue;

        MainPanel pnl = new MainPanel(title_, text_, maxLength_);
        string res = pnl.Show(canvas_);
        if (res != null) {
            resultText_ = res;
            isChange_ = true;
        }
        else {
            resultText_ = text_;
        }

        return Pop();
    }

    override public void Draw(Graphics g)
    {
        base.Draw(g);
    }

    
    public override bool Resume()
    {
        bool res = base.Resume();
        return res;

    }
    

    public override bool Finish()
    {
        base.Finish();

        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
}
