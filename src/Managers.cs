namespace EDR
{
	public partial class CCameraMgr
	{
		public CCameraMgr()
		{
		}

		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}
	}

	public partial class CCharacterMgr
	{
		public CCharacterMgr()
		{
		}

		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}
	}

	public partial class CWeaponMgr
	{
		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}
	}

	public partial class CZombieMgr
	{
		public CZombieMgr()
		{
		}

		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}
	}

	public partial class CMusic
	{
		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}
	}
}
