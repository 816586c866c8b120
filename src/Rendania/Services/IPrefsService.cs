/*
 * Stores preferences by key, with typed setters and getters for int, bool, float and string plus
 * key checks and deletion. Each getter takes an optional def fallback.
 */
using UnityEngine;

namespace Rendania.Services
{
    public interface IPrefsService : IService
    {
        void SetInt(string key, int value);
        void SetBool(string key, bool value);
        void SetFloat(string key, float value);
        void SetString(string key, string value);
        int GetInt(string key, int def = 0);
        bool GetBool(string key, bool def = false);
        float GetFloat(string key, float def = 0f);
        string GetString(string key, string def = "");

        bool HasKey(string key);
        void DeleteKey(string key);
    }
}
