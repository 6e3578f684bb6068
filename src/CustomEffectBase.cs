/*
 * Base for post-process effects, holding a shader and a lazily built material. isSupported gates
 * use on device and shader support, and logs a warning on failure. Subclasses read material from
 * OnRenderImage, and OnDisable destroys it.
 */
using UnityEngine;

//定义自己的后期特效模板
public class CustomEffectBase : MonoBehaviour
{
	public Shader shader;

	Material m_Material;

	//免得大家看来看去，所以我定义了一个判定函数。
	public  bool isSupported
	{
		get
		{
			//判断当前平台是否支持播放后期图像特效
			if( !SystemInfo.supportsImageEffects )
			{
				LogErr( "设备不支持后期特效。" );
				return false;
			}

			//设置shader，判断是否支持该shader
			if( shader == null || !shader.isSupported )
			{
				LogErr( "shader=null或者该shader不被支持。" );
				return false;
			}

			return true;
		}
	}

	//打印错误的函数
	void LogErr( string msg )
	{
		// Falls back to the text "null" so the warning can still be built when no shader is set.
		string name = shader != null ? shader.name : "null";
		Debug.LogWarning( "shader:" + name + "\nerr:" + msg );
	}

	//这个属性是要返回一个Material
	protected Material material
	{
		get
		{
			// Built on first access: the shader is looked up again by its name, and the new
			// material is hidden and never saved with the scene.
			if( m_Material == null )
			{
				//设置shader到new的材料中 
                shader = Shader.Find(shader.name);
				m_Material = new Material( shader );
				//这个是隐藏以及不保存的一个标志位
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	//当该物体失效的时候调用的函数。这里用来释放材料资源。
	protected virtual void OnDisable()
	{
		//如果材料存在，则销毁材质实例
		if( m_Material )
		{
            // Unity's overloaded null check then treats the destroyed material as null, so the
            // next material access builds a fresh one.
            DestroyImmediate(m_Material);
		}
	}
}
