/*
 * A Unity menu screen offering a commerce category browse and a Back item. Browsing is enabled
 * only while the user is signed in and Commerce reports it is not busy.
 */
using UnityEngine;
using SonyCrossPlatform;
using Sony.NP.Messages;
using Sony.NP;

public class SonyNpCommerceStore : IScreen
{
	private MenuLayout menu;

	public SonyNpCommerceStore()
	{
		Initialize();
	}

	#region IScreen
	public MenuLayout GetMenu()
	{
		return menu;
	}
	
	public void Initialize()
	{
		menu = new MenuLayout(this, 450, 34);
	}
	
	public void OnEnter()
	{
	}
	
	public void OnExit()
	{
	}
	#endregion

	public void Process(MenuStack stack)
	{
		bool isValid = User.IsSignedIn && !Commerce.IsBusy();

		menu.Update();
	
		if (menu.AddItem("Browse Category", isValid))
		{
			// An empty string is passed as the category, and the returned code goes to
			// SonyNpCommerce.ErrorHandler.
			SonyNpCommerce.ErrorHandler(Commerce.BrowseCategory(string.Empty));
		}
            
		if( menu.AddBackIndex("Back", true))
		{
			stack.PopMenu();
		}
	}
}
