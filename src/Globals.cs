namespace EDR
{
	/// <summary>
	/// Shared subsystem instances; any field can be null before setup or after CMain.Shutdown, so
	/// callers that can run then must check.
	/// </summary>
	public static class Globals
	{
		public static CCameraMgr CameraMgr;
		public static CFontsMgr FontsMgr;
		public static CTextureMgr TextureMgr;
		public static CInputSystem Input;
		public static CHud Hud;
		public static CMapMgr MapMgr;
		public static CCharacterMgr CharacterMgr;
		public static CWeaponMgr WeaponMgr;
		public static CZombieMgr ZombieMgr;
		public static CMusic MusicMgr;

		public static CKeyboard Keyboard;
		public static CMouse Mouse;
	}
}
