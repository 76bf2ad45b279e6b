/*
 * A singleton that holds every registered menu screen, the screen currently shown and a breadcrumb
 * trail of visited screens. Screens register at Start and report each open and close through
 * VisitScreen and LeaveScreen. GoToPreviousScreen closes the current screen and reopens the
 * previous one on the trail with a delay. Lookups find screens by exact type or by type name, and
 * a static helper uses reflection to list the names of all MenuScreenBase subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using MovementEffects;
using System.Reflection;
using Alrenix.Framework.Utility;
using VoxelBusters.NativePlugins;
using Alrenix.Framework;

namespace Alrenix.Framework.Menu
{
public class MenuScreenManager : Singleton<MenuScreenManager>
{
        //..Menu History
        [HideInInspector]
        public List<MenuScreenBase> menuScreens;

        [HideInInspector]
        public List<MenuScreenBase> screensVisitedTrace;

        static VoxelBusters.NativePlugins.UI.AlertDialogCompletion quitDialog;
        
        MenuScreenBase currentScreen;

        [HideInInspector]
        public MenuScreenBase GetCurrentScreen
        {
                get{ return currentScreen; }
        }

        [HideInInspector]
        public static float moveDelay;

        void Update()
        {
        }

        public void AddMenuScreen( MenuScreenBase menuScreen )
        {
                Debug.unityLogger.Log( "MenuSettings.Start... AddMenuScreen" );
                this.menuScreens.Add( menuScreen );
        }

        public MenuScreenBase GetMenuScreen( Type menuScreen )
        {
                Debug.unityLogger.Log( "MenuSettings.Start... GetMenuScreenType" );

                // The match is on the exact type, so a subclass of the requested type is not
                // returned. The first match in registration order wins, and null comes back if
                // there is none.
                return menuScreens.Find( x => x.GetType() == menuScreen );
        }

        public T GetMenuScreen<T>() where T : MenuScreenBase
        {
                Debug.unityLogger.Log( "MenuSettings.Start... GetMenuScreenT" );

                return menuScreens.Find( x => x.GetType() == typeof(T) ) as T;
        }

        public MenuScreenBase GetMenuScreen( string menuName )
        {
                Debug.unityLogger.Log( "MenuSettings.Start... GetMenuScreen" );

                // The match is on the short class name, without the namespace.
                return menuScreens.Find( x => x.GetType().Name == menuName );
        }

        public void VisitScreen( MenuScreenBase menuScreen )
        {
                currentScreen = menuScreen;
                // Screens left out of breadcrumbs still become current but are never added to the
                // trail.
                if( menuScreen.includedInBreadcrumbs )
                        AddScreenToVisitedTrace( menuScreen );
        }
    
        public void LeaveScreen( MenuScreenBase menuScreen )
        {
                // Only a screen kept out of the trail hands current status back to the last trail
                // entry; leaving a trail screen keeps it current.
                if( !currentScreen.includedInBreadcrumbs )
                        currentScreen = GetLastScreen();    
        }

        public void GoToPreviousScreen()
        {
                Debug.unityLogger.Log( "MenuSettings.GotoPreviousScreen..." );

                // With no other screen on the trail there is nothing to go back to, and the current one stays.
                if( screensVisitedTrace.TrueForAll( x => x == currentScreen ) )
                        return;
                // Remove the current screen from the trace
                screensVisitedTrace.Remove( currentScreen );

                currentScreen.CloseMenu();
                // After the removal, the new last trail entry becomes current and opens after
                // waiting for the moveDelay that the close leaves behind.
                currentScreen = GetLastScreen();
                currentScreen.OpenMenuWithDelay();
        }
        
        public void CloseCurrentScreen()
        {   
            currentScreen.CloseMenu();
        }
        
        void AddScreenToVisitedTrace( MenuScreenBase menuScreen )
        {   
            // Revisiting a screen already on the trail cuts off everything after it. For example,
            // the trail A, B, C followed by a visit to B leaves A, B.
            if( !screensVisitedTrace.Contains( menuScreen ) )
            {
                    screensVisitedTrace.Add( menuScreen );
            }
            else
            {
                    int screenIndex = screensVisitedTrace.IndexOf( menuScreen );
                    
                    for( int i = screensVisitedTrace.Count - 1; i > screenIndex; i-- )
                    {
                            screensVisitedTrace.RemoveAt( i );
                    }
            }
        }

        MenuScreenBase GetLastScreen()
        {
                // An empty trail yields null.
                if( screensVisitedTrace.Count > 0 )
                {
                        return screensVisitedTrace[ screensVisitedTrace.Count - 1 ];
                }

                return null;
        }

        void PromptToQuit()
        { 
                Debug.unityLogger.Log( "MenuSettings. PromptToQuit  d..." );
                NPBinding.UI.ShowAlertDialogWithMultipleButtons("Quit [game title]?", "Are you sure you want to stop playing [game title]?", new string[]{"No","Yes"}, Quit);
                throw new TODOException("Need to add the localization and game title reference!!");
        }

        void Quit( string _buttonPressed )
        {
                // The callback receives the title of the pressed button, so this must match the
                // "Yes" entry passed to the dialog.
                if( _buttonPressed.Equals( "Yes" ) )
                {       
                        Application.Quit();
                }
        }

        public static string[] GetMenuScreenBaseNames()
        {
                Debug.unityLogger.Log( "MenuSettings.Start... GetMenuScreenBaseName" );
                // Only the assembly that defines MenuScreenBase is scanned. Subclasses at any
                // depth are included, and the base class itself is not.
                var derivedTypes = typeof(MenuScreenBase).Assembly.GetTypes().Where( type => type.IsSubclassOf( typeof(MenuScreenBase) ) );
                // Count() enumerates the query once and the foreach enumerates it again, both over
                // the same type list.
                var names = new string[derivedTypes.Count()];
                int i = 0;
                foreach( Type type in derivedTypes )
                {       
                        names[ i ] = type.Name;
                        i++;
                }

                return names;
        }
}
}
