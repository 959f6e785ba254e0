/*
 * A modal connection form that runs a caller-supplied connect delegate on a JThread and hands the
 * outcome to a result delegate during the form's own Update. Init sets the state to RUN and starts
 * the thread. Run fills the shared ResultData and sets threadState_ to SUCCESS or FAILURE, which
 * Update polls every frame. On either outcome the form pops itself and calls resultMethod_, except
 * that a failure with ProcessError set shows the error text in a dialog instead. While the state
 * is not NONE, Draw overlays a half-scale rotating indicator with an animated caption.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.io;
using bririlin.unity.util;
using bririlin.unity.form;
using bririlin.common.cfg;
using java.lang;
using global::form;
using system.friend.ui;
using Dict = System.Collections.Generic.Dictionary<string, object>;
using DictEnumerator = System.Collections.Generic.Dictionary<string, object>.Enumerator;

namespace system.form
{
public class HttpForm : MyFormBase , JRunnable
{
    public const int FORMID_HTTP = 909;

    private HttpMethod connectMethod_;
    private HttpMethod resultMethod_;

    /// <summary>
    /// Hand-off states between Run and Update: NONE is idle, RUN is in progress, and SUCCESS or
    /// FAILURE wait for Update to consume them.
    /// </summary>
    private static readonly int THSTATE_NONE = 0;
    private static readonly int THSTATE_RUN = 1;
    private static readonly int THSTATE_SUCCESS = 2;
    private static readonly int THSTATE_FAILURE = 3;

    /// <summary>
    /// Written by the worker thread in Run and read by Update on the form's thread. Update sets it
    /// back to NONE before popping, so each outcome is handled once.
    /// </summary>
    private int threadState_;
    
    private JThread thread_;

    /// <summary>
    /// Defaults to true in the constructor, which makes failures show a dialog and skip
    /// resultMethod_. When false, resultMethod_ receives the failed ResultData.
    /// </summary>
    public bool ProcessError { get; set; }
    public bool IsCancelable { get; set; }
    
    private ResultData resultData_;

    private Dict commonData_ = new Dict();
    
    /// <summary>
    /// Shared shape of the connect and result callbacks. The connect callback fills ResultData on
    /// the worker thread and signals failure by throwing.
    /// </summary>
    public delegate void HttpMethod(HttpForm form, ResultData data);

    /// <summary>
    /// Key/value bag passed to both callbacks. Add overwrites an existing key, Get returns null
    /// both for a missing key and for a stored null, and enumeration yields the dictionary's
    /// KeyValuePair entries.
    /// </summary>
    public class ResultData : System.Collections.IEnumerable {

        private Dict data_ = new Dict();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return data_.GetEnumerator();
        }

        public Exception Exception { get; set; }
        public string Error { get; set; }
        public bool Succeed { get; set; }
        public void Add(string key, object data) {
            data_[key] = data;
        }
        public object Get(string key) {
            object data = null;
            if (data_.TryGetValue(key, out data)) {
                return data;
            }
            return null;
        }
        public bool HasKey(string key) {
            return data_.ContainsKey(key);
        }
    }

    public HttpForm(HttpMethod connectMethod = null, HttpMethod resultMethod = null)
        : base(909)
    {
        connectMethod_ = connectMethod;
        resultMethod_ = resultMethod;
        ProcessError = true;
    }

    public override string ToString()
    {
        return "HttpForm";
    }

    public void SetConnectMethod(HttpMethod method) {
       connectMethod_ = method;
    }

    public void SetResultMethod(HttpMethod method) {
       resultMethod_ = method;
    }

    public override bool Init()
    {
        base.Init();
        threadState_ = THSTATE_RUN;
        
        // A fresh ResultData is created on every Init, so a restarted connection never sees
        // earlier keys.
        resultData_ = new ResultData();
        thread_ = new JThread(this);
        thread_.Start();
        SetSoftLabel(String.Empty, String.Empty);
        return true;
    }

    public override void Draw(Graphics g)
    {
        base.Draw(g);
        
        if (threadState_ != THSTATE_NONE) {
            DrawConnect(g);
        }
    }

    /// <summary>
    /// Draws resource seb 1 and a rotating seb 2 at half scale around the view centre, with the
    /// rotation argument growing by 30 every 2 frames. Any exception is swallowed, so a missing
    /// resource simply draws nothing.
    /// </summary>
    public static void DrawConnect(Graphics g)
    {
        try {
            g.PushOrigin(0, 0, false);
            surface.GameView view = surface.GameView.GetInstance();
            int bx = view.GetGameWidth() / 2;
            int by = view.GetGameHeight() / 2;
            int frames = IApplication.GetCurrentApp().GetTotalFrames();
            ResourceManager rm = IApplication.GetCurrentApp().GetResource();
            g.PushMatrix(Matrix.ScaleTemporary(0.5f, 0.5f, 0, 0));
            rm.DrawSeb(g, bx, by, 1);
            g.PushMatrix(Matrix.RotateTemporary(frames / 2 * 30, 0, 0));
            rm.DrawSeb(g, bx, by, 2);
            g.PopMatrix();
            g.PopMatrix();
            g.PushFont(10);
            string msg = "Transmission";
            int w = g.StringWidth(msg);
            // The caption width is measured before the dots are added, so its left edge stays
            // fixed while 0 to 3 dots cycle every 4 frames.
            for (int i = 0; i < frames / 4 % 4; i++) {
                msg += ".";
            }
            g.SetColor(255, 255, 255);
            g.DrawString(msg, bx - w / 2 - 7, by - 42);
            g.PopFont();
            g.PopOrigin();
        }
        catch {
        }
    }

    public override bool Update()
    {
        base.Update();
        if (threadState_ != THSTATE_NONE) {
            if (threadState_ == THSTATE_RUN) {
                return true;
            }
            else if (threadState_ == THSTATE_SUCCESS) {
                threadState_ = THSTATE_NONE;
                Pop();
                if (resultMethod_ != null) {
                    resultMethod_.Invoke(this, resultData_);
                }
                return true;
            }
            else if (threadState_ == THSTATE_FAILURE) {
                threadState_ = THSTATE_NONE;
                if (Config.PRINT) {
                    Log.Info(resultData_.Error);
                }
                Pop();
                if (ProcessError) {
                    Push(SubForm.MakeDialog(resultData_.Error));
                }
                else if (resultMethod_ != null) {
                    resultMethod_.Invoke(this, resultData_);
                }
                return true;
            }
        }
        return true;
    }

    public override bool Finish()
    {
        base.Finish();

        return true;
    }

    public override bool CheckMainWindow()
    {
        return false;
    }

    /// <summary>
    /// Runs on the worker thread. Success is set only after connectMethod_ returns without
    /// throwing, and a null connectMethod_ counts as success. On an exception, the error text comes
    /// from Http.PopErrorText, not from the exception.
    /// </summary>
    public void Run()
    {
        try {
            if (connectMethod_ != null) {
                connectMethod_.Invoke(this, resultData_);
            }
            resultData_.Succeed = true;
            threadState_ = THSTATE_SUCCESS;
        }
        catch (Exception e) {
            Log.Info("" + e);
            resultData_.Error = Http.PopErrorText();
            resultData_.Exception = e;
            resultData_.Succeed = false;
            threadState_ = THSTATE_FAILURE;
        } finally {
            // Cleared on both paths; Update does not read it.
            thread_ = null;
        }
    }
}
}
