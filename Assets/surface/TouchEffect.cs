/*
 * Models one short-lived touch feedback effect. Init places it on a surface at a point with an id
 * and an optional argument. Frame is then called repeatedly to advance its motion and reports when
 * the effect has expired, and Draw reads the surface's scale. Position, velocity and acceleration
 * are public fields, so callers can set a starting velocity or acceleration after Init.
 */
using bririlin.unity.surface;
using bririlin.unity.util;

namespace surface {

using JSystem=java.lang.JSystem;

//----------------------------------------------------------------
public class TouchEffect{
	public const int ID_BUTTON=0;
	public const int ID_BUILDTAB=1;
	public const int ID_HUMAN=2;
	public const int ID_MAPCHIP=3;
	
	public SurfaceBase surface_;// 所有Surface
	public float x_=0,y_=0;// 座標
	public float vx_=0,vy_=0;// 速度
	public float ax_=0,ay_=0;// 加速度
	public long time_;// 発生時刻
	public long key_;// コンポーネントキー
	public int id_;// ID

	public object arg_;// 引数

	/// <summary>
	/// Kept apart from time_ so that Frame can measure the step since its previous call, while
	/// time_ measures the effect's total age.
	/// </summary>
	internal long lastFrameTime_=0;//最終フレーム描画時刻

	//==============================================================
	// 初期化
	//==============================================================
	public TouchEffect(){

	}
	
	//==============================================================
	// 制御
	//==============================================================
	//------------------------------------------------------
	public void Init(SurfaceBase surface,int id,float x,float y
	,TouchComponent component){
		Init(surface,id,x,y,component,null);
	}

	//------------------------------------------------------
	public void Init(SurfaceBase surface,int id,float x,float y
	,TouchComponent component,object arg){
		surface_=surface;
		id_=id;
		x_=x;y_=y;
		time_=lastFrameTime_=JSystem.CurrentTimeMillis();
		arg_=arg;
		
		// Zero means no component, so a reused instance has its old key cleared when component is
		// null.
		key_=0;
		if(component!=null){key_=component.GetKey();}
		
		// Motion is reset so that a reused instance does not keep the previous effect's velocity.
		vx_=vy_=0;
		ax_=ay_=0;
	}
	
	//------------------------------------------------------
	public bool Frame(){
		int interval=8;
		// Age is counted in 50 ms steps, so with interval 8 the method returns true (remove) once
		// 400 ms have passed.
		int frame=(int)(JSystem.CurrentTimeMillis()-time_)/50;
		if(frame>=interval){
			return true;//消す
		}
		
		double oldVx=vx_;double oldVy=vy_;
		
		double t=(JSystem.CurrentTimeMillis()-lastFrameTime_)/1000.0;
		x_+=(float)(vx_*t);y_+=(float)(vy_*t);
		vx_+=(float)(ax_*t);vy_+=(float)(ay_*t);
		
		// A sign change means the acceleration overshot zero, so velocity is clamped to 0 instead
		// of reversing; for example, vx 10, ax -100 and t 0.2 give -10, which becomes 0.
		if((oldVx>=0 && vx_<0) || (vx_>=0 && oldVx<0)){vx_=0;}
		if((oldVy>=0 && vy_<0) || (vy_>=0 && oldVy<0)){vy_=0;}
		
		lastFrameTime_=JSystem.CurrentTimeMillis();
		
		return false;
	}

	//------------------------------------------------------
	public void Draw(bririlin.unity.ui.Graphics g){
		float scaleRatio=surface_.GetScaleRatio()/100;
	}

}

}
