/*
 * On Start, writes one JSON entry per child, built from its Stone settings and local position, to
 * DataRockWave/<object name> under Application.dataPath. Any existing file is replaced. Each child
 * must carry a Stone component.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Text;

public class CreateDataRock : MonoBehaviour
{
		private Transform mTransform;
		
		void Awake ()
		{
				mTransform = this.transform;
		}

		// Use this for initialization
		void Start ()
		{
				GoWrite ();
		}

		void GoWrite ()
		{
				GroupStone group = new GroupStone ();
				JsonData jdc = LitJson.JsonMapper.ToObject ("[]");
				StringBuilder sb = new StringBuilder ();
				JsonWriter writer = new JsonWriter (sb);
				for (int i = 0; i < mTransform.childCount; i++) {
						StoneObject obj = new StoneObject ();
						Stone s = mTransform.GetChild (i).GetComponent<Stone> ();
						obj.x = mTransform.GetChild (i).localPosition.x;
						obj.percentDrop = s.percentBonus;
						obj.isDrop = s.dropBonus;
						obj.point = s.pointForDie;
						// The type is derived from the drop percent divided by 5, so 15 gives 3.
						obj.type = s.percentBonus / 5;
						obj.hp = s.hp;
						obj.speed = s.speed;
						// The time to travel from the child's local y down to y = 8 at its speed.
						// For example, y = 20 at speed 4 gives 3.
						obj.delayTime = (mTransform.GetChild (i).localPosition.y - 8) / obj.speed;
						JsonData json = new JsonData ();
						json ["x"] = obj.x;
						json ["percentDrop"] = obj.percentDrop;
						json ["isDrop"] = obj.isDrop;
						json ["point"] = obj.point;
						json ["type"] = obj.type;
						json ["hp"] = obj.hp;
						json ["speed"] = obj.speed;
						json ["delayTime"] = obj.delayTime;
						jdc.Add (json);
				}	
				WriteJson (this.gameObject.name, jdc);
		}

		/// <summary>
		/// Writes the json.
		/// </summary>
		/// <param name="to_fileName_dot_json">To file name dot json.</param>
		/// <param name="content">Content.</param>
		public void WriteJson (string to_fileName_dot_json, JsonData content)
		{
				// No extension is appended, so the object's name must already include any
				// extension wanted.
				string path = Application.dataPath + "/DataRockWave/" + to_fileName_dot_json;
				if (File.Exists (path)) {
						File.Delete (path);
				}
				StreamWriter writer = File.CreateText (path);
				writer.Write (content.ToJson ());
				writer.Close ();
		}

}
