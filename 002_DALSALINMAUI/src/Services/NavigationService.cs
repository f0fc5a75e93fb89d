/*
 * Maps string page keys to page classes and drives a single MAUI navigation stack: pages are
 * registered through Configure, the container is created and attached by
 * SetupNavigationWithDefaultPageAsync or Initialize, and NavigateToAsync then builds pages by
 * reflection and pushes them. Most stack edits find pages by comparing their class name with a
 * key, so they only work when a key equals the page class name. Navigation also records screen ids
 * from Constants.PageKeyIDs on StartServiceManager. Pushes made through NavigateToAsync, except
 * the outages page, are serialized by a static semaphore, while the other stack edits run without
 * it. Most failures are logged to App.Telemetry rather than thrown to the caller.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Views;
using Application = Microsoft.Maui.Controls.Application;


namespace DALSALIN.MAUI.Services
{
    public class NavigationService : IDalsalinNavigationService
    {
        /// <summary>
        /// Static, so registrations are shared by every instance of the service; Configure writes
        /// it under a lock on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, Type> _pagesByKey = new Dictionary<string, Type>();

        /// <summary>
        /// Static with a count of one, so only one NavigateToAsync call across all instances can
        /// edit the stack at a time.
        /// </summary>
        private static readonly SemaphoreSlim _navigationLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Null until Initialize runs; members that use it directly, or through the NavigationPage
        /// property, need that call first.
        /// </summary>
        private CustomNavigationView _navigation;

        /// <summary>
        /// Reverse lookup from the displayed page's runtime type to its key; if several keys map to
        /// the same type, the first one in dictionary enumeration order is returned, and an
        /// unregistered type gives null.
        /// </summary>
        public string CurrentPageKey
        {
            get
            {
                // The lock shares _pagesByKey with Configure. NavigateToAsync serializes on a
                // separate semaphore, so reading this property during navigation does not
                // deadlock.
                lock (_pagesByKey)
                {
                    if (_navigation?.CurrentPage == null)
                    {
                        return null;
                    }

                    var pageType = _navigation.CurrentPage.GetType();

                    return _pagesByKey.ContainsValue(pageType) ?
                        _pagesByKey.First(p => p.Value == pageType).Key : null;
                }
            }
        }

        /// <summary>
        /// Removes the most recent page from the back navigation history if possible.
        /// </summary>
        public async Task GoBackAsync()
        {
            await _navigation.PopAsync();
        }

        /// <summary>
        /// Navigate to the specified page without a parameter.
        /// </summary>
        /// <param name="pageKey">key associated with the page you want to go to</param>
        public async Task NavigateToAsync(string pageKey)
        {
            await NavigateToAsync(pageKey, null);
        }


        /// <summary>
        /// Every id in PageKeyIDs whose value equals the key is recorded as visited, and
        /// CurrentScreen takes the first of them; an unknown key changes nothing.
        /// </summary>
        public void UpdateVisitedScreens(string pageKey)
        {
            var sDictList = Constants.PageKeyIDs.Where(pk => pk.Value == pageKey).ToList();
            if (sDictList.Count > 0)
            {
                StartServiceManager.Instance.CurrentScreen = sDictList.First().Key;
                foreach (KeyValuePair<int, string> item in sDictList)
                {
                    StartServiceManager.Instance.VisitedScreens.Add(item.Key);
                }
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no id maps to the key; with several ids, the
        /// first in PageKeyIDs order is returned.
        /// </summary>
        public int GetPageNumberForKey(string pageKey)
        {
            return Constants.PageKeyIDs.Where(pk => pk.Value == pageKey).ToList().First().Key;
        }

        /// <summary>
        /// True when at least one PageKeyIDs entry has this integer id.
        /// </summary>
        public static bool IsPageExistOnMobile(int pageKey)
        {
            if (Constants.PageKeyIDs.Where(pk => pk.Key == pageKey).ToList().Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Navigate to the specified page, optionally passing a parameter to the page.
        /// </summary>
        /// <param name="pageKey">key associated with the page you want to go to</param>
        /// <param name="parameter">parameter passed to the page constructor, or null</param>
        public async Task NavigateToAsync(string pageKey, object parameter)
        {
            // Asking for the page already on screen is a no-op, so repeated taps do not stack
            // duplicates; this check runs before the semaphore is taken.
            if (CurrentPageKey == pageKey)
            {
                return;
            }

            // Screen history is updated before the key is checked against the registry, so it is
            // recorded even if the push later fails.
            UpdateVisitedScreens(pageKey);
            // Outages page is sitting in stack whenever a user tries to access it, so we need to remove it first.
            if (pageKey == DalsalinPages.OutagesPage)
            {
                try
                {
                    // Iteration stops right after RemovePage, so the loop never goes on over a
                    // stack it has just changed; only the first outages page found is removed
                    // before the shared App.OutagesPage is pushed on top. This branch returns
                    // before the semaphore is taken.
                    foreach (Microsoft.Maui.Controls.Page page in _navigation.Navigation.NavigationStack)
                    {
                        if (page.GetType().Name == DalsalinPages.OutagesPage)
                        {
                            _navigation.Navigation.RemovePage(page);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, GetType(), "NavigateToAsync");
                }
                await _navigation.PushAsync(App.OutagesPage);
                return;
            }
            // A semaphore is used instead of lock because the body awaits, and C# forbids await
            // inside a lock block. Release still runs in the finally on every path, including the
            // early return after the root-page pop.
            await _navigationLock.WaitAsync();
            try
            {
                if (_pagesByKey.ContainsKey(pageKey))
                {
                    try
                    {
                        // Going to the root page's own key prunes the stack instead of pushing a
                        // new instance. Example: stack [Landing, A, B, C] showing C with key
                        // Landing; the loop from index 3 down to 1 keeps C, removes B and A,
                        // leaving [Landing, C], and PopAsync then returns to Landing.
                        if (pageKey == NavigationPage.RootPage.GetType().Name)
                        {
                            // Skip the root (currentkey) page and remove the rest of the stack
                            for (int i = _navigation.Navigation.NavigationStack.Count - 1; i > 0; i--)
                            {
                                if (_navigation.Navigation.NavigationStack[i].GetType().Name != pageKey && _navigation.Navigation.NavigationStack[i].GetType().Name != CurrentPageKey)
                                    _navigation.Navigation.RemovePage(_navigation.Navigation.NavigationStack[i]);
                            }
                            UpdateParametersWhileNavigatingtoRootPage(pageKey, parameter);
                            await _navigation.PopAsync();
                            return;
                        }
                        else
                        {
                            // For any other key, an existing instance of the same class is taken
                            // out of the stack first, so the new push leaves only one copy of that
                            // page; errors here are logged and the push still goes ahead.
                            foreach (Microsoft.Maui.Controls.Page page in _navigation?.Navigation?.NavigationStack)
                            {
                                if (page.GetType().Name == pageKey)
                                {
                                    _navigation.Navigation.RemovePage(page);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Telemetry.Error(ex, GetType(), "NavigateToAsync");
                    }

                    var type = _pagesByKey[pageKey];
                    ConstructorInfo constructor = null;
                    object[] array = null;
                    // The constructor is chosen by an exact match: no arguments when parameter is
                    // null, otherwise exactly one argument whose declared type equals the runtime
                    // type of parameter. A constructor taking a base class or interface of the
                    // argument is not selected, so, for example, passing a string needs a
                    // constructor declared with string.
                    if (parameter == null)
                    {
                        constructor = type.GetTypeInfo().DeclaredConstructors.FirstOrDefault((ConstructorInfo c) => !c.GetParameters().Any<ParameterInfo>());
                        array = new object[0];
                    }
                    else
                    {
                        constructor = type.GetTypeInfo().DeclaredConstructors.FirstOrDefault((ConstructorInfo c) =>
                        {
                            var p = c.GetParameters();
                            return p.Count<ParameterInfo>() == 1 && p[0].ParameterType == parameter.GetType();
                        });
                        array = new object[]
                        {
                            parameter
                        };
                    }
                    if (constructor == null)
                    {
                        throw new InvalidOperationException("No suitable constructor found for page " + pageKey);
                    }
                    // The as cast gives null if the registered type is not a Page.
                    var page2 = constructor.Invoke(array) as Microsoft.Maui.Controls.Page;
                    await _navigation.PushAsync(page2);
                }
                else
                {
                    throw new ArgumentException(string.Format("No such page: {0}. Did you forget to call NavigationService.Configure?", pageKey), "pageKey");
                }
            }
            catch (Exception ex)
            {
                // Both the missing-constructor and unknown-key exceptions end here and are only
                // logged, so callers of NavigateToAsync never see them.
                App.Telemetry.Error(ex, GetType(), "NavigateToAsync");
            }
            finally
            {
                _navigationLock.Release();
            }
        }

        /// <summary>
        /// Configures the navigation service to navigate to the specified page key.
        /// </summary>
        /// <param name="pageKey">key associated with the page</param>
        /// <param name="pageType">page to configure</param>
        public void Configure(string pageKey, Type pageType)
        {
            // Registering an existing key replaces its type, so the last registration for a key
            // wins.
            lock (_pagesByKey)
            {
                if (_pagesByKey.ContainsKey(pageKey))
                {
                    _pagesByKey[pageKey] = pageType;
                }
                else
                {
                    _pagesByKey.Add(pageKey, pageType);
                }
            }
        }

        /// <summary>
        /// Stores the container that every navigation member uses;
        /// SetupNavigationWithDefaultPageAsync calls this on the first setup.
        /// </summary>
        public void Initialize(CustomNavigationView navigation)
        {
            _navigation = navigation;
        }

        public Microsoft.Maui.Controls.NavigationPage NavigationPage
        {
            get
            {
                return _navigation;
            }
        }

        /// <summary>
        /// Returns null for an unregistered key, so type comparisons against the result simply
        /// never match.
        /// </summary>
        public Type GetTypeFromKey(string pageKey)
        {
            if (_pagesByKey.ContainsKey(pageKey))
            {
                return _pagesByKey[pageKey];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// If the root is already the landing page type, popping to root is enough. Otherwise other
        /// pages are removed, a new landing page is inserted below the root, and the landing key is
        /// navigated to. The key of the page shown beforehand is read before that navigation so its
        /// leftover page can be removed afterwards.
        /// </summary>
        public async Task NavigateToLandingPage()
        {
            try
            {
                if (NavigationPage.RootPage.GetType() == GetTypeFromKey(DalsalinPages.LandingPage))
                {
                    await NavigationPage.Navigation.PopToRootAsync();
                    return;
                }
                ClearStackWhileSignoutForRememberMeFlow();
                UpdateRootPageForLogOut();
                string currentPageKey = CurrentPageKey;
                await NavigateToAsync(DalsalinPages.LandingPage);
                RemovePageFromStackBasedOnPageKey(currentPageKey);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "NavigateToLandingPage");
            }

        }

        /// <summary>
        /// Creates the main flow or navigation container for the entire app, taking in the default as a param
        /// </summary>
        /// <param name="navigationPageKey">page to use as the root, or the landing page when null</param>
        public async Task SetupNavigationWithDefaultPageAsync(Microsoft.Maui.Controls.Page navigationPageKey)
        {
            // The given page becomes the root, or a new LandingPage when it is null.
            // RedirectChecked is true while the container is built and content loads, and is reset
            // afterwards.
            App.Telemetry.Debug("SetupNavigationWithDefaultPageAsync() pagekey:" + navigationPageKey?.ToString(), this.GetType(), "SetupNavigationWithDefaultPageAsync");
            App.RedirectChecked = true;
            var navRootPage = navigationPageKey ?? new LandingPage();
            var navPage = new CustomNavigationView(navRootPage);
            await App.Locator.SitecoreContentService.LoadStormBasedContentAsync();
            if (App.SitecoreContent == null) App.SitecoreContent = await App.Locator.AppManager.GetSitecoreContentAsync();
            // Only the first setup attaches the container to this service and the dialog service
            // and makes it the application's MainPage; later calls load content but leave the
            // existing stack in place.
            if (this != null && (NavigationPage == null))
            {
                Initialize(navPage);
                ((DialogService)App.Locator.DialogService).Initialize(navPage);
                Application.Current.MainPage = navPage;
                Application.Current.MainPage.SetValue(Microsoft.Maui.Controls.NavigationPage.BarTextColorProperty, Microsoft.Maui.Graphics.Colors.White);
            }
            App.RedirectChecked = false;
        }

        /// <summary>
        /// Walks the stack from the top down, collecting pages until it meets one of the target
        /// key's type; pages of the displayed page's type stay so they can be popped with no
        /// animation afterwards. Example: [Home, F1, F2, F3] showing F3 with key F1 removes F2,
        /// giving [Home, F1, F3], then the pop leaves [Home, F1]. When the target is absent,
        /// nothing changes.
        /// </summary>
        public async Task ClearSSTFlowStack(string pageKey)
        {
            try
            {
                List<Microsoft.Maui.Controls.Page> pagesToRemove = new List<Microsoft.Maui.Controls.Page>();
                // The stack is copied first because RemovePage changes the live collection; all
                // removals wait until the walk has finished.
                List<Microsoft.Maui.Controls.Page> pageList = NavigationPage.Navigation.NavigationStack.ToList();
                pageList.Reverse();
                bool reached = false;
                foreach (Microsoft.Maui.Controls.Page page in pageList)
                {
                    if (page.GetType() == GetTypeFromKey(pageKey))
                    {
                        reached = true;
                        break;
                    }
                    if (page.GetType() != GetTypeFromKey(CurrentPageKey))
                        pagesToRemove.Add(page);
                }
                if (reached)
                {
                    foreach (Microsoft.Maui.Controls.Page page in pagesToRemove)
                    {
                        NavigationPage.Navigation.RemovePage(page);
                    }
                    await NavigationPage.Navigation.PopAsync(false);
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ClearSSTFlowStack");
            }
        }

        /// <summary>
        /// The first landing page found is replaced in place by a new HomePage: inserting before
        /// and then removing keeps the stack position. First throws InvalidOperationException when
        /// there is no landing page, and that is logged.
        /// </summary>
        public void UpdateForLoggedIn()
        {
            try
            {
                Microsoft.Maui.Controls.Page rootPage = NavigationPage.Navigation.NavigationStack.First(x => x.GetType() == GetTypeFromKey(DalsalinPages.LandingPage));
                if (rootPage != null)
                {
                    NavigationPage.Navigation.InsertPageBefore(new HomePage(), rootPage);
                    NavigationPage.Navigation.RemovePage(rootPage);
                }
            }
            catch (InvalidOperationException ex)
            {
                App.Telemetry.Error("Unauthenticated Home Page not found in stack, to update rootpage ", ex, GetType(), "UpdateForLoggedIn");
            }

        }
        /// <summary>
        /// Same in-place swap as UpdateForLoggedIn, but puts an EmailVerification page where the
        /// first landing page was.
        /// </summary>
        public void SendForEmailVerification()
        {
            try
            {
                Microsoft.Maui.Controls.Page rootPage = NavigationPage.Navigation.NavigationStack.First(x => x.GetType() == GetTypeFromKey(DalsalinPages.LandingPage));
                if (rootPage != null)
                {
                    NavigationPage.Navigation.InsertPageBefore(new EmailVerification(), rootPage);
                    NavigationPage.Navigation.RemovePage(rootPage);
                }
            }
            catch (InvalidOperationException ex)
            {
                App.Telemetry.Error("Unauthenticated Email Verification Page not found in stack, to update rootpage ", ex, GetType(), "SendForEmailVerification");
            }
        }

        /// <summary>
        /// The new LandingPage goes below the current root and so becomes the root; the old root
        /// remains directly above it.
        /// </summary>
        public void UpdateRootPageForLogOut()
        {
            Microsoft.Maui.Controls.Page rootPage = NavigationPage.RootPage;
            if (rootPage != null)
            {
                NavigationPage.Navigation.InsertPageBefore(new LandingPage(), rootPage);
            }
        }

        /// <summary>
        /// Same top-down walk as ClearSSTFlowStack but without the final pop, so the displayed page
        /// ends up directly above the target page.
        /// </summary>
        public void ClearSSTFlowStackExceptCurrentPage(string pageKey)
        {
            try
            {
                List<Microsoft.Maui.Controls.Page> pagesToRemove = new List<Microsoft.Maui.Controls.Page>();
                List<Microsoft.Maui.Controls.Page> pageList = NavigationPage.Navigation.NavigationStack.ToList();
                pageList.Reverse();
                bool reached = false;
                foreach (Microsoft.Maui.Controls.Page page in pageList)
                {
                    if (page.GetType() == GetTypeFromKey(pageKey))
                    {
                        reached = true;
                        break;
                    }
                    if (page.GetType() != GetTypeFromKey(CurrentPageKey))
                        pagesToRemove.Add(page);

                }
                if (reached)
                {
                    foreach (Microsoft.Maui.Controls.Page page in pagesToRemove)
                    {
                        NavigationPage.Navigation.RemovePage(page);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ClearSSTFlowStackExceptCurrentPage");
            }
        }
        /// <summary>
        /// Remove the Particular page from stack. 
        /// </summary>
        /// <param name="pageKey">pageKey of the page which is to be removed</param>
        public void RemovePageFromStackBasedOnPageKey(string pageKey)
        {
            List<Microsoft.Maui.Controls.Page> pageList = NavigationPage.Navigation.NavigationStack.ToList();
            pageList.Reverse();
            foreach (Microsoft.Maui.Controls.Page page in pageList)
            {
                if (page.GetType() == GetTypeFromKey(pageKey))
                {
                    if (!IsCurrentPage(page))
                    {
                        NavigationPage.Navigation.RemovePage(page);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Goes by index from the top down so removing a page does not shift the indices still to
        /// visit; every page whose class name equals the current key is kept.
        /// </summary>
        public void ClearStackWhileSignoutForRememberMeFlow()
        {
            for (int i = _navigation.Navigation.NavigationStack.Count - 1; i >= 0; i--)
            {
                if (_navigation.Navigation.NavigationStack[i].GetType().Name != CurrentPageKey)
                    _navigation.Navigation.RemovePage(_navigation.Navigation.NavigationStack[i]);
            }
        }

        /// <summary>
        /// Uses the topmost page whose class name equals the key. Pages above it are removed except
        /// those named like the displayed page, and the pop then returns to the target; a missing
        /// key returns with no change.
        /// </summary>
        public async Task PopToPage(string pageKey)
        {
            try
            {
                int lastIndex = _navigation.Navigation.NavigationStack.ToList().FindLastIndex(q => q.GetType().Name == pageKey);
                if (lastIndex < 0 || lastIndex > Int32.MaxValue)
                    return;
                for (int i = _navigation.Navigation.NavigationStack.Count - 1; i > lastIndex; i--)
                {
                    if (_navigation.Navigation.NavigationStack[i].GetType().Name != CurrentPageKey)
                        _navigation.Navigation.RemovePage(_navigation.Navigation.NavigationStack[i]);
                }
                await _navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Removes the bottom-most sign-in page; First throws InvalidOperationException when there
        /// is none, and that is logged.
        /// </summary>
        public void RemoveSigninPage()
        {
            try
            {
                Microsoft.Maui.Controls.Page rootPage = NavigationPage.Navigation.NavigationStack.First(x => x.GetType() == GetTypeFromKey(DalsalinPages.SignInPage));
                if (rootPage != null)
                {
                    NavigationPage.Navigation.RemovePage(rootPage);
                }
            }
            catch (InvalidOperationException ex)
            {
                App.Telemetry.Error("Unauthenticated Home Page not found in stack, to update rootpage ", ex, GetType(), "RemoveSigninPage");
            }

        }

        /// <summary>
        /// Compares class names, so any instance of the displayed page's class counts as current,
        /// not only the instance on screen.
        /// </summary>
        private bool IsCurrentPage(Microsoft.Maui.Controls.Page page)
        {
            return page.GetType().Name == CurrentPageKey;
        }


        private void UpdateParametersWhileNavigatingtoRootPage(string pageKey, object parameter)
        {
            try
            {
                switch (pageKey)
                {
                    case Constants.LandingPage:
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "UpdateParametersWhileNavigatingtoRootPage");
            }
        }

        /// <summary>
        /// Builds the page with the same exact-type constructor rule as NavigateToAsync. The modal
        /// push is queued on the main thread and not awaited, so the returned task can finish
        /// before the page appears. This method does not take the navigation semaphore, and an
        /// unknown key throws to the caller instead of being logged.
        /// </summary>
        public async Task ShowModalPageAsync(string pageKey, object parameter, bool animated = true)
        {
            try
            {
                if (_pagesByKey.ContainsKey(pageKey))
                {
                    var type = _pagesByKey[pageKey];
                    ConstructorInfo constructor = null;
                    object[] parameters = null;

                    if (parameter == null)
                    {
                        constructor = type.GetTypeInfo()
                            .DeclaredConstructors
                            .FirstOrDefault(c => !c.GetParameters().Any());

                        parameters = new object[] { };
                    }
                    else
                    {
                        constructor = type.GetTypeInfo()
                            .DeclaredConstructors
                            .FirstOrDefault(c =>
                            {
                                var p = c.GetParameters();
                                return p.Count() == 1
                                    && c.GetParameters()[0].ParameterType == parameter.GetType();
                            });

                        parameters = new object[] { parameter };
                    }


                    var page = constructor.Invoke(parameters) as Microsoft.Maui.Controls.Page;
                    if (NavigationPage != null)
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationPage.Navigation.PushModalAsync(page, animated);
                        });
                    else
                        throw new NullReferenceException($"there is no navigation page present, please check your page architecture and make sure you have called the Initialize Method before.");

                }
                else
                {
                    throw new ArgumentException($"No page found with key: {pageKey}. Did you forget to call the Configure method?", nameof(pageKey));
                }
            }
            finally
            {
                await Task.FromResult(0);
            }
        }
    }
}
