/*
 * Narrows the base list filter: an item the base filter passes is kept only if it is an Article
 * whose non-empty name or non-empty author contains the search text.
 */
using System;
using Xamarin.Forms.Internals;
using AlneTra.Models;

namespace AlneTra.Controls
{
    [Preserve(AllMembers = true)]
    public class SearchableArticleList : SearchableListView
    {
        public override bool FilterContacts(object obj)
        {
            var result = base.FilterContacts(obj);
            if (result)
            {
                var article = obj as Article;
                if (article == null || string.IsNullOrEmpty(article.Name) || string.IsNullOrEmpty(article.Author))
                {
                    return false;
                }

                // Both sides are upper-cased invariantly, so "smith" matches the author "Smith".
                return article.Name.ToUpperInvariant().Contains(this.SearchText.ToUpperInvariant()) ||
                     article.Author.ToUpperInvariant().Contains(this.SearchText.ToUpperInvariant());
            }

            return result;
        }
    }
}
