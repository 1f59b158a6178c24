/*
 * Holds data for an address book demo: at most 50 contacts to render, 150-unit rows, column width,
 * contact records, their pictures and a scroll view.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.NativePlugins.Demo;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo 
	{
		#region Fields

		private 	int 							m_maxContactsToRender	= 50;
		private 	float							m_eachRowHeight			= 150f;	
		private		float							m_eachColumnWidth;
		private 	AddressBookContact[]			m_contactsInfo;
		private 	Texture[]						m_contactPictures;
		private		GUIScrollView					m_contactsScrollView;

		#endregion
	}
}
