/*
 * Keeps a static list of saved games and writes the whole list to savedGames.gd in the persistent
 * data folder with BinaryFormatter. Load replaces the list with the file's contents when the file
 * exists, and a nested binder limits which types are read back.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.IO;

public static class SaveLoad {
    public static List<Game> savedGames = new List<Game>();

    public static void Save() {
        // Each Save appends the current game and rewrites the whole list, so the file holds every
        // game added this session plus any loaded before.
        savedGames.Add(Game.current);
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/savedGames.gd");
        bf.Serialize(file, SaveLoad.savedGames);
        file.Close();
    }

    public static void Load() {
        if(File.Exists(Application.persistentDataPath + "/savedGames.gd")) {
            BinaryFormatter bf = new BinaryFormatter();
            // Only the types a save holds are read back; a file naming any other type is refused.
            bf.Binder = new SavedGameBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open);
            SaveLoad.savedGames = (List<Game>)bf.Deserialize(file);
            file.Close();
        }
    }

    class SavedGameBinder : SerializationBinder {
        static readonly Type[] savedTypes = { typeof(List<Game>), typeof(Game), typeof(Level), typeof(PlayerData) };

        public override Type BindToType(string assemblyName, string typeName) {
            foreach (Type type in savedTypes) {
                // Matches on the full type name only; the assembly name passed in is not checked.
                if (type.FullName == typeName) {
                    return type;
                }
            }
            throw new SerializationException("Not a saved game: " + typeName);
        }
    }
}
