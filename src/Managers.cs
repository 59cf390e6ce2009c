namespace EDR
{
	public partial class CCameraMgr
	{
		public CCameraMgr()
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

		public void Shutdown()
		{
		}
	}

	public partial class CWeaponMgr
	{
		public void Shutdown()
		{
		}
	}

	public partial class CZombieMgr
	{
		public CZombieMgr()
		{
		}

		public void Shutdown()
		{
		}
	}
}
