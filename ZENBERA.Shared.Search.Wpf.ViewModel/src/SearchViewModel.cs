/*
 * Holds search state for a view. Running the search command clears the old matches, passes the
 * query and this object to the supplied search routine, which reports matches through Add, and
 * then selects the first match. Each distinct query is added to the history once. The next command
 * steps through the matches in order and marks each one it reaches as selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using System.Linq;

namespace ZENBERA.Shared.Search.Wpf.ViewModel;

public sealed class SearchViewModel : NotifyPropertyChanged, ISearchResultCollection
{
    private string _searchQuery = string.Empty;
    private LinkedList<ISelectable> _searchResults = new LinkedList<ISelectable>();
    /// <summary>
    /// Cursor into the match list; null means no search has run or nothing matched.
    /// </summary>
    private LinkedListNode<ISelectable>? _currentSearchResult;
    Action<string, ISearchResultCollection> _searchAction;

    public ObservableCollection<string> SearchHistory { get; set; } = new ObservableCollection<string>();
    public string SearchQuery
    {
        set => SetValue(ref _searchQuery, value);
        get => _searchQuery;
    }
    public ICommand SearchQueryCommand { get; set; }
    public ICommand NextSearchResultCommand { get; set; }

    public SearchViewModel(Action<string, ISearchResultCollection> searchAction)
    {
        _searchAction = searchAction;
        SearchQueryCommand = new DelegateCommand(ExecuteSearchQueryCommand, CanExecuteSearchQueryCommand);
        NextSearchResultCommand = new DelegateCommand(ExecuteNextSearchResultCommand, CanExecuteNextSearchResultCommand);
    }

    public void Add(ISelectable searchResultItem)
        => _searchResults.AddLast(searchResultItem);

    private void Search()
    {
        // Cleared before the routine runs, so Add fills a fresh list for this query.
        _currentSearchResult = null;
        _searchResults.Clear();
        _searchAction?.Invoke(SearchQuery, this);
        if (!SearchHistory.Contains(SearchQuery))
            SearchHistory.Add(SearchQuery);
        // Set only after the routine returns, so it is the first reported match, or null when none
        // were reported.
        _currentSearchResult = _searchResults.First;
    }

    private bool CanExecuteSearchQueryCommand(object? parameter)
        => !string.IsNullOrEmpty(SearchQuery) && SearchQuery.Length > 1;
    private void ExecuteSearchQueryCommand(object? parameter)
    {
        Search();
        if (_currentSearchResult != null)
            _currentSearchResult.Value.IsSelected = true;
    }

    private bool CanExecuteNextSearchResultCommand(object? parameter)
        => _currentSearchResult != null && (_currentSearchResult.Next != null || _searchResults.First != null);
    private void ExecuteNextSearchResultCommand(object? parameter)
    {
        if (_currentSearchResult != null)
        {
            if (_currentSearchResult.Next != null)
                _currentSearchResult = _currentSearchResult.Next;
            else if (_searchResults.First != null)
                _currentSearchResult = _searchResults.First;
            if (_currentSearchResult != null)
                _currentSearchResult.Value.IsSelected = true;
        }
    }
}
