/*
 * Supplies this project's service object, derived from BririlinBase and held in the base class's
 * shared instance_ field. Its save hooks do nothing.
 */
using bririlin.unity.system;

namespace system {

//==============================================================
//
// Kairo
//
//==============================================================
//====================================================================
public class KairoService : BririlinBase
{
	public KairoService():base(){}
	

	//------------------------------------------------------
	override public void Save(){
	}
	
	//------------------------------------------------------
	override public void SaveAll(){
	}

	//==============================================================
	// インスタンス管理
	//==============================================================
	//------------------------------------------------------
	static public new KairoService GetInstance(){
		// The first call fills instance_ with a KairoService. The cast succeeds only when
		// instance_ holds a KairoService.
		if(instance_==null){instance_=new KairoService();}
		return (KairoService)instance_;
	}
}

}
