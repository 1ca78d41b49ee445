/*
 * Editor-side data tool. Pressing Space serializes the fields of each child's Enemy component into
 * a JSON array and writes it to Resources/DataEnemy/<object name>.txt under Application.dataPath,
 * replacing any existing file. Each child must carry an Enemy component.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Text;

public class CreateDataChicken : MonoBehaviour
{

		private Transform mTransform;

		void Awake ()
		{
				mTransform = this.transform;
		}

		void GoWrite ()
		{
				GroupStone group = new GroupStone ();
				JsonData jdc = LitJson.JsonMapper.ToObject ("[]");
				StringBuilder sb = new StringBuilder ();
				JsonWriter writer = new JsonWriter (sb);
				for (int i = 0; i < mTransform.childCount; i++) {
						Enemy obj = mTransform.GetChild (i).GetComponent<Enemy> ();
						JsonData json = new JsonData ();
						// These key names form the saved format, so renaming one changes what
						// readers of the file find.
						json ["Hp"] = obj.health;
						json ["isDrop"] = obj.dropBonus;
						json ["percentDrop"] = obj.percentBonus;
						json ["point"] = obj.pointForDie;
						json ["isFire"] = obj.isFire;
						json ["isLoop"] = obj.isLoop;
						json ["timeLoop"] = obj.timeLoop;
						json ["delayStartFire"] = obj.delayStartFire;
						json ["speedBullet"] = obj.speedBullet;
						json ["typeEnemy"] = obj.typeEnemy;
						json ["isShield"] = obj.isShield;
						json ["delayTimeShield"] = obj.delayTimeShield;
						json ["isFrozenAttack"] = obj.isFrozenAttack;
						jdc.Add (json);
				}	
				WriteJson (this.gameObject.name, jdc);
		}

		void Update ()
		{
				if (Input.GetKeyUp (KeyCode.Space)) {
						GoWrite ();
				}
		}

		/// <summary>
		/// Writes the json.
		/// </summary>
		/// <param name="to_fileName_dot_json">To file name dot json.</param>
		/// <param name="content">Content.</param>
		public void WriteJson (string to_fileName_dot_json, JsonData content)
		{
				// The object's name becomes the file name, and ".txt" is appended.
				string path = Application.dataPath + "/Resources/DataEnemy/" + to_fileName_dot_json + ".txt";
				if (File.Exists (path)) {
						File.Delete (path);
				}
				StreamWriter writer = File.CreateText (path);
				writer.Write (content.ToJson ());
				// Closing flushes the written JSON to disk.
				writer.Close ();
		}
}
