/*
 * Filters a list of elements against text typed into an input field and passes each filtered list
 * to a callback. Subclasses supply the display name and description that are searched. SetUp must
 * provide the list and callback before any input arrives. A search runs when editing ends, when
 * the clear button is pressed, or when Refresh is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public abstract class BaseSearchBar<T> : MB
    {
        [SerializeField] private TMP_InputField inputField;
        [SerializeField] private Button clearButton;


        /// <summary>
        /// Lower-cased last query; it starts null, so the first submitted text, even empty, always
        /// triggers a search.
        /// </summary>
        private string query;
        private List<T> list;
        private Action<List<T>> resultCallback;


        private void Start()
        {
            PrepareForInput();
            StartButtons();
        }


        protected abstract string GetDisplayName(T element);
        protected abstract string GetDescription(T element);


        private void StartButtons()
        {
            clearButton.AddCallback(OnClearButtonClicked);
        }

        private void PrepareForInput()
        {
            // onEndEdit fires when editing finishes, not on every keystroke.
            inputField.onEndEdit.AddListener(OnInputChanged);
        }


        public void SetUp(List<T> list, Action<List<T>> resultCallback)
        {
            this.list = list;
            this.resultCallback = resultCallback;
        }

        private void OnInputChanged(string text)
        {
            // Skips work when only the case changed, e.g. "Fire" after "fire".
            if(query == text.ToLower()) return;
            ExecuteNewQuerry(text);
        }

        private void ExecuteNewQuerry(string text)
        {
            query = text.ToLower();
            Refresh();
        }

        public void Refresh()
        {
            resultCallback(GetQuery());
        }

        private List<T> GetQuery()
        {
            return list
                .Where(Match)
                .ToList();
        }

        private bool Match(T element)
        {
            // An element is kept if either its display name or its description matches.
            return ContentMatch(GetDisplayName(element)) ||
                   ContentMatch(GetDescription(element));
        }

        private bool ContentMatch(string displayName)
        {
            // An empty query matches everything, so clearing shows the full list.
            if(query.IsNone()) return true;
            // Matching works both ways and ignores case: query "fire" matches "Fireworks", and
            // query "big fire" matches a name "fire".
            return ContainsOrdinal(displayName, query) || ContainsOrdinal(query, displayName);
        }

        private bool ContainsOrdinal(string source, string toCheck)
        {
            // A null source gives false, because a null compared with 0 is false.
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void OnClearButtonClicked()
        {
            inputField.SetTextWithoutNotify("");
            // Calls ExecuteNewQuerry directly instead of OnInputChanged, so results refresh even
            // if the query was already empty.
            ExecuteNewQuerry(inputField.text);
        }

        public void ResetSearch()
        {
            OnClearButtonClicked();
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(inputField, out inputField, "InputField");
            this.EnsureComponent(clearButton, out clearButton, "InputField/ClearButton");
        }
    }
}
