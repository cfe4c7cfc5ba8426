/*
 * Gives each MonoBehaviour type T one shared Instance, found in the scene on first access and then
 * cached. If the scene has no such object, it logs an error and returns null.
 */
using UnityEngine;


/*!
SingletonになるクラスのMonobehaviorに渡す型パラメータにはthisを指定
e.g. SingletonMonobehaviour<Hoge>
*/
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));                
				if (instance == null) {
					Debug.LogError (typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
}
