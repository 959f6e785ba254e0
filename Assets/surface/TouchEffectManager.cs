/*
 * Keeps the list of touch effects shared by every surface and runs them each frame. Effects come
 * from a pool that grows as needed and is never shrunk. AddEffect hands out the first pooled
 * effect that is not active, or creates and pools a new one. Frame drops effects that report they
 * are done, and the Remove methods drop effects by surface, id or component. Removal always walks
 * the list backwards so that deleting an entry does not skip the next one.
 */
using java.io;

using bririlin.unity.ui;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.util;

using bririlin.common.cfg;

namespace surface {

//----------------------------------------------------------------
public class TouchEffectManager {
	static internal TouchEffectManager instance_;
	
	/// <summary>
	/// The effects currently being drawn and advanced; each one is also held in effectsBuffer_.
	/// </summary>
	public FastVector<TouchEffect> effects=new FastVector<TouchEffect>();
	
	// バッファ蓄積下一部使い回し
	private FastVector<TouchEffect> effectsBuffer_=new FastVector<TouchEffect>();
	
	//==============================================================
	// コンストラクタ
	//==============================================================
	private TouchEffectManager(){}

	//==============================================================
	// 初期化
	//==============================================================
	static public TouchEffectManager GetInstance(){
		if(instance_!=null){return instance_;}
		
		instance_=new TouchEffectManager();
		return instance_;
	}
	
	//------------------------------------------------------
	public void Add(TouchEffect effect){
		effects.Add(effect);
	}

	//==============================================================
	// 制御
	//==============================================================
	//------------------------------------------------------
	public void Frame(){
		for(int i=effects.Size()-1;i>=0;i--){
			// Frame returning true means the effect has finished.
			bool p=effects.ElementAt(i).Frame();
			if(p){effects.RemoveElementAt(i);}
		}
	}

	//------------------------------------------------------
	public void Draw(Graphics g){
		for(int i=0;i<effects.Size();i++){
			// A failing effect is caught, and logged when printing is enabled, so the effects
			// after it still draw.
			try{
				effects.ElementAt(i).Draw(g);
			}
			catch(System.Exception e){
				if(Config.PRINT){Log.Info(e);}
			}
		}
	}

	//------------------------------------------------------
	public void Clear(){
		for(int i=effects.Size()-1;i>=0;i--){
			RemoveEffect(i);
		}
		// The list is emptied again after the per-index removals.
		effects.RemoveAllElementsKeep();
	}

	//------------------------------------------------------
	public void RemoveEffect(TouchEffect effect){
		effects.RemoveElement(effect);
	}

	//------------------------------------------------------
	public void RemoveEffect(int index){
		effects.RemoveElementAt(index);
	}
	
	//------------------------------------------------------
	public void RemoveSurface(SurfaceBase surface){
		for(int i=effects.Size()-1;i>=0;i--){
			if(effects.ElementAt(i).surface_==surface){
				RemoveEffect(i);
			}
		}
	}
	
	//------------------------------------------------------
	public void RemoveId(int id){
		for(int i=effects.Size()-1;i>=0;i--){
			if(effects.ElementAt(i).id_==id){
				RemoveEffect(i);
			}
		}
	}
	
	//------------------------------------------------------
	public void RemoveComponentId(SurfaceBase surface,int componentId){
		for(int i=effects.Size()-1;i>=0;i--){
			TouchEffect effect=effects.ElementAt(i);
			// The effect's key carries a component id that TouchComponent.GetId extracts; only
			// effects on the same surface are compared.
			if(effect.surface_==surface && TouchComponent.GetId(effect.key_)==componentId){
				RemoveEffect(i);
			}
		}
	}

	//------------------------------------------------------
	public void RemoveComponentKey(SurfaceBase surface,long componentKey){
		for(int i=effects.Size()-1;i>=0;i--){
			TouchEffect effect=effects.ElementAt(i);
			if(effect.surface_==surface && effect.key_==componentKey){
				RemoveEffect(i);
			}
		}
	}
	
	//------------------------------------------------------
	public TouchEffect AddEffect(SurfaceBase surface,int id,float x,float y
	,TouchComponent component){
		return AddEffect(surface,id,x,y,component,null);
	}
	
	//------------------------------------------------------
	public TouchEffect AddEffect(SurfaceBase surface,int id,float x,float y
	,TouchComponent component,object arg){
		TouchEffect effect=null;
		
		// A pooled effect is free to reuse when it is not in the active list.
		for(int i=0;i<effectsBuffer_.Size();i++){
			TouchEffect effect2=effectsBuffer_.ElementAt(i);
			if(effects.Contains(effect2)){continue;}
			
			effect=effect2;
			break;
		}
		if(effect==null){effectsBuffer_.Add(effect=new TouchEffect());}
		
		// Init resets the effect for its new surface, position and component before it is
		// activated.
		effect.Init(surface,id,x,y,component,arg);
		
		Add(effect);
		return effect;
	}
	
}
}
