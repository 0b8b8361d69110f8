/*
 * Holds per-module network credentials: a user type, a password and a six-byte MAC, which start as
 * root, an empty string and zeros.
 */
using System;
using System.Net.Sockets;

namespace Advantech.Library
{
    public enum AdamNetUserType
    {
        root = 0x0000,
        admin = 0x0001,
        user = 0x0002,
    }


    #region " Class AdamNetInfo "
	public class AdamNetInfo
	{
		private byte[]		m_byMac;
		private AdamNetUserType		m_userType;
		private string	 	m_szPassword;

		public AdamNetUserType UserType
		{
			get { return m_userType; }
			set { m_userType = value;}
		}

		public string Password
		{
			get { return m_szPassword; }
			set { m_szPassword = value;}
		}

		public byte[] Mac
		{
			get { return m_byMac; }
			set 
			{
				// Copies into the existing buffer only when exactly six bytes arrive; any other
				// length is ignored.
				if(value.Length==6)
					Array.Copy(value,0,m_byMac,0,6);
			}
		}

		public AdamNetInfo()
		{
			m_userType = AdamNetUserType.root;
			m_szPassword = string.Empty;
			m_byMac=new byte[6];
		}
	}
	#endregion
}
