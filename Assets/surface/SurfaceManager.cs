/*
 * Builds the single surface manager and places the game view and the game pad on the screen. Setup
 * must run first. It records the starting orientation, registers the manager with the Canvas,
 * loads both surfaces' saved settings and adds them to the surface list. AdjustSurfaceLayout then
 * sizes and positions the two surfaces. It uses the app size, the ad banner height, the status bar
 * and the pad's mode, and drops touch effects for any surface whose size changed. Draw paints the
 * surfaces, then draws the shared TouchEffectManager's effects over them and advances those
 * effects by one frame.
 */
using System;

using bririlin.common.cfg;
using bririlin.unity.ad;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;

using main;
using form;

namespace surface {
//----------------------------------------------------------------
public class SurfaceManager : SurfaceManagerBase
{
	static internal SurfaceManager instance_=null;
	static public GameView view_=null;
	static public GamePad gpad_=null;
	
	/// <summary>
	/// True when the screen's long side, at setup, lay across the orientation that IsSide reports;
	/// later layouts swap width and height back to this orientation.
	/// </summary>
	bool wide_=false;
	bool layoutMode_=false;//・レイアウトモード or ×ゲームモードか

	//==============================================================
	// 初期化
	//==============================================================
	private SurfaceManager(){}

	//==============================================================
	// 生成
	//==============================================================
	static public void Setup(){
		// Repeated calls do nothing, so the orientation and surface list are recorded only once.
		if(instance_!=null){return;}
		instance_=new SurfaceManager();
		
		IApplication app=IApplication.GetCurrentApp();
		// Example: a non-side app measured at 1920x1080 sets wide_ true, and a side app measured
		// the same way sets it false.
		if(!app.IsSide()){//ポートレート
			instance_.wide_=app.GetWidth()>app.GetHeight();
		}
		else{//ランドスケープ
			instance_.wide_=app.GetWidth()<app.GetHeight();
		}
		
		Canvas canvas=Canvas.GetInstance();
		canvas.SetSurfaceManager(instance_);
		
		{
			JarInflater jis=null;
			// A missing or unreadable settings file is ignored and leaves the surfaces with
			// whatever state they hold without it; the inflater is closed in every case.
			try{
				jis=new JarInflater(Storage.Read(3,false,"system.dat"));
				GameView.Load(jis);
				GamePad.Load(jis);
			}
			catch(Exception){
			}
			finally{if(jis!=null){jis.Close();}jis=null;}
		}
		
		// The view is added before the pad, which fixes their order in the list the base class
		// works through.
		instance_.surfaceList_.Add(view_=GameView.GetInstance());
		instance_.surfaceList_.Add(gpad_=GamePad.GetInstance());
	}
	
	//======================================================
	// サーフェイス配置
	//------------------------------------------------------
	override public void AdjustSurfaceLayout(){
		AppData appData=AppData.GetInstance();
		Canvas canvas=Canvas.GetInstance();
		TouchEffectManager touchEffectManager=TouchEffectManager.GetInstance();
		FormManager formManager=FormManager.GetInstance();
		
		// Layout is skipped until at least one form exists.
		if(formManager.GetFormsNum()==0){return;}
		bririlin.unity.form.FormBase form=formManager.GetForm(0);
		
		// A pad height of zero means no layout has set it yet, so this is treated as the first
		// layout.
		bool add=(gpad_.GetHeight()==0);
		UpdateAdMobView();
		if(!canvas.IsGetStatusBarHeight()){canvas.GetStatusBarHeight();}
		if(!canvas.IsGetStatusBarPosition()){canvas.GetStatusBarPosition();}
		
		IApplication app=IApplication.GetCurrentApp();
		
		//------------------------------------------------------
		// 向きに合わせて算出
		//------------------------------------------------------
		int width=app.GetWidth();
		int height=app.GetHeight();
		int width2=canvas.GetWidth2();
		int height2=canvas.GetHeight2();
		// If the current app size no longer matches the orientation recorded at setup, both size
		// pairs are swapped back so the rest of the method works in that orientation.
		if((!wide_ && (!app.IsSide()?(width>height):(width<height)))
		|| ( wide_ && (!app.IsSide()?(width<height):(width>height))) ){
			int tmp;
			tmp=width;width=height;height=tmp;
			tmp=width2;width2=height2;height2=tmp;
		}
		// The ad banner's height is taken off only for ad size 4 or a portrait shape, and only
		// when AdMob is enabled.
		if(Config.AD_SIZE==4 || height>width){
			if(Config.ADMOB_ENABLE){
				height-=AdMobView.GetAdHeight();
				height2-=AdMobView.GetAdHeight();
			}
		}
		
		float screenRatio=app.GetScaleRatio(true);
		// Example: a screen ratio of 200 gives a tile size of 480, and the pad ratio becomes
		// 480*100/320 = 150, which is three quarters of the screen ratio.
		float tmpTileSize=240f*screenRatio/100;//sizeに応じたtile基本サイズ
		float tmpViewSize=320;//全体の基本サイズ
		view_.SetScaleRatio(app.GetScaleRatio(false));
		gpad_.SetScaleRatio(tmpTileSize*100/tmpViewSize);
		
		// The sizes before resizing are kept so the end of the method can tell which surfaces
		// changed.
		int viewWidth=view_.GetWidth();
		int viewHeight=view_.GetHeight();
		int touchViewWidth=gpad_.GetWidth();
		int touchViewHeight=gpad_.GetHeight();
		
		float viewSR=view_.GetScaleRatio();
		float touchViewSR=gpad_.GetScaleRatio();
		
		// The view is a square of 240 units scaled by its ratio; at ratio 150 this gives 360x360.
		// The 0.01f keeps a float just below a whole number from truncating one pixel short.
		view_.SetSize((int)(240*viewSR/100+0.01f),(int)(240*viewSR/100+0.01f));
		gpad_.SetSize(view_.GetWidth(),height2);
		
		//------------------------------------------------------
		// 配置
		//------------------------------------------------------
		int tUnit2	=(int)(GamePad.SIZE_FULL		*touchViewSR/100+0.01f);
		int tUnit1	=(int)(GamePad.SIZE_PLAIN	*touchViewSR/100+0.01f);
		int tUnit1LL=(int)(GamePad.SIZE_PLAIN_MIN	*touchViewSR/100+0.01f);
		// The height left over under the square view decides how tall the buttons may be in mode
		// 1.
		int unitSize=height-view_.GetHeight();	
		
		int mode=gpad_.GetMode();
		int buttonViewHeight=0;
		// Mode 0 uses the full button strip, and mode 1 shrinks it to fit the space left after the
		// status bar. Any other mode, including fullscreen mode 2, leaves the strip at zero
		// height.
		if(mode==0){
			buttonViewHeight=tUnit2;
		}
		else if(mode==1){
			unitSize-=canvas.GetStatusBarHeight();//ステータスバー分
			buttonViewHeight=unitSize<tUnit1?unitSize:tUnit1;//単位以下の時は詰める
		}
		gpad_.SetHeight(buttonViewHeight);
		
		bool screen=false;
		if(mode==2){screen=true;}
		if(screen!=canvas.IsFullscreen()){
			canvas.Fullscreen(screen);
			// On the first layout the thread waits 100 ms after toggling fullscreen.
			if(add){try{java.lang.JThread.Sleep(100);}catch(Exception){}}//消えてから長く待つ
		}
		
		//回転後の新座標で再計算
		width2=canvas.GetWidth2();
		height2=canvas.GetHeight2();
		
		if(Config.AD_SIZE==4 || height>width){
			if(Config.ADMOB_ENABLE){
				height2-=AdMobView.GetAdHeight();
			}
		}
		
		// In fullscreen mode the view fills the whole canvas from its top-left corner.
		if(mode==2){
			view_.SetSize(width2,height2);
			view_.SetLocation(0,0);
		}
		else{
			int maxStoreHeight=0;
			// In layout mode the view's height is capped at the viewport height scaled by the view
			// ratio; otherwise it has no cap.
			if(layoutMode_){
				int[] viewport=app.GetViewport();
				maxStoreHeight=(int)(viewport[1]*viewSR/100+0.01f);
			}
			
			view_.SetHeight(height2-buttonViewHeight);
			if(maxStoreHeight>0 && view_.GetHeight()>maxStoreHeight){view_.SetHeight(maxStoreHeight);}//最大高さ
			// The view is centred horizontally and sits directly above the button strip at the
			// bottom.
			view_.SetLocation((width2-view_.GetWidth())/2,(height2-(view_.GetHeight()+buttonViewHeight)));
		}
		// The pad spans the whole canvas, so its centred x works out to 0.
		gpad_.SetSize(width2,height2);
		gpad_.SetLocation((width2-gpad_.GetWidth())/2,0);
		
		// 描画域ががはみ出す時のオフセット
		if(view_.GetY()<0){view_.SetLocation(view_.GetX(),0);}
		
		//------------------------------------------------------
		// エフェクトの後始末
		//------------------------------------------------------
		if(touchViewWidth!=gpad_.GetWidth() || touchViewHeight!=gpad_.GetHeight()){
			touchEffectManager.RemoveSurface(gpad_);
		}
		if(viewWidth!=view_.GetWidth() || viewHeight!=view_.GetHeight()){
			touchEffectManager.RemoveSurface(view_);
		}
	}

	//======================================================
	// 描画
	//------------------------------------------------------
	override public void Draw(Graphics g){
		Canvas canvas=Canvas.GetInstance();
		TouchEffectManager touchEffectManager=TouchEffectManager.GetInstance();
		
		base.Draw(g);
		
		// Effects are drawn before Frame runs, so an effect that finishes this frame is still
		// shown once before it is removed.
		touchEffectManager.Draw(g);//エフェクト
		
		touchEffectManager.Frame();//エフェクトの1フレーム処理
	}

	//------------------------------------------------------
	override public void DrawComponents(Graphics g){
		// Touch ranges are drawn only when the pad allows it and one of the two surfaces is being
		// touched.
		if(gpad_.visibleTouchRange_){
			if(gpad_.IsTouch() || view_.IsTouch()){
				base.DrawComponents(g);
			}
		}		
	}

	//==============================================================
	// 制御
	//==============================================================
	//------------------------------------------------------
	public void UpdateAdMobView(){
	}
	
	//------------------------------------------------------
	public void SetLayoutMode(bool enable){
		layoutMode_=enable;
	}
	
	//------------------------------------------------------
	public bool IsLayoutMode(){
		return layoutMode_;
	}
	
}
}
