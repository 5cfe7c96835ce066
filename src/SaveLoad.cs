/*
 * Keeps a static list of Game objects and writes it to, or reads it from, savedGames.gd under the
 * persistent data path with BinaryFormatter. Save appends Game.current and rewrites the whole
 * file. Load replaces the list only when the file exists, using a binder that accepts only the
 * listed types.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveLoad {

	public static List<Game> savedGames = new List<Game>();

	public static void Save(){
		//override file
		savedGames.Add(Game.current);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath +"/savedGames.gd");
		binaryFormatter.Serialize(file, SaveLoad.savedGames);
		file.Close();
	}

	public static void Load(){
		if (File.Exists(Application.persistentDataPath + "/savedGames.gd")){
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Binder = new SaveGameBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open);
			savedGames =  (List<Game>) binaryFormatter.Deserialize(file);
			file.Close();
		}
	}

	sealed class SaveGameBinder : SerializationBinder {
		/// <summary>
		/// Throws SerializationException for any type name that cannot be resolved or fails
		/// IsAllowed, which stops deserialization.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName){
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type)){
				throw new SerializationException("Type not allowed in save file: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Arrays are judged by their element type and generics by every argument plus their
		/// definition, so List&lt;Game&gt; passes while a List of an unlisted type fails.
		/// </summary>
		static bool IsAllowed(System.Type type){
			if (type.IsArray){
				return IsAllowed(type.GetElementType());
			}
			if (type.IsGenericType){
				foreach (System.Type arg in type.GetGenericArguments()){
					if (!IsAllowed(arg)){
						return false;
					}
				}
				type = type.GetGenericTypeDefinition();
			}
			if (type.Assembly == typeof(Game).Assembly){
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(System.DateTime)){
				return true;
			}
			return type == typeof(List<>);
		}
	}
}
