/*
 * Declares a delegate that takes no arguments and returns nothing, plus empty named regions.
 */
using System.Xml.Serialization;

public delegate void OnButtonDelegate();

#region GM
#endregion

#region User
#endregion

#region Knight
#endregion

#region Friend
#endregion
