namespace LansaNix.Server.Game
{
    /// <summary>
    /// Message ids observed in recordings of the target client.
    /// </summary>
    public static class MsgId
    {
        // Session and account.
        public const uint Heartbeat = 1;
        /// <summary>The client's ping is the heartbeat.</summary>
        public const uint TimeSyncQuery = Heartbeat;

        // Account, login, role selection, and character creation.
        public const uint LoginRoleCreate = 1006;
        public const uint AccountLoginCreateRole = LoginRoleCreate;
        /// <summary>
        /// Login ids are not in numeric order: Logout (1036) is declared after ClientEnterMainUi
        /// (1038).
        /// </summary>
        public const uint LoginRoleSelect = 1007;
        public const uint AccountLoginSelectRoleReq = LoginRoleSelect;
        public const uint LoginReconnect = 1011;
        public const uint UploadClientSdkInfo = 1019;
        public const uint PlayerAsset = 1023;
        public const uint ClientEnterMainUi = 1038;
        public const uint Logout = 1036;
        public const uint PreSwitchRole = 1037;
        /// <summary>
        /// Settings ids lie outside the 10xx login range, at 5061 and 39000.
        /// </summary>
        public const uint AutoSyncSettings = 5061;
        public const uint SaveSetting = 39000;

        // Gameplay data and world synchronization.
        public const uint SceneLoaded = 30005;
        /// <summary>
        /// SwitchSceneLine (70010) is grouped with world sync but lies far from the 3xxxx ids.
        /// </summary>
        public const uint SwitchSceneLine = 70010;
        public const uint EntitySelf = 31005;
        public const uint ChangeFace = 31020;
        public const uint SyncAoiSelf = 31044;
        public const uint SelfInfoEndFrameNotify = 31053;
        public const uint Walk = 31082;
        public const uint GetRewardNotify = CharacterService.GetRewardNotify;
        public const uint RoleBaseInfoSync = CharacterService.RoleBaseInfoSync;
        /// <summary>Equipment put on or taken off (EquipItemOprReq).</summary>
        public const uint PutOnoffReq = CharacterService.EquipItemOpr;

        // Real-time messaging.
        public const uint ImSdkUserSig = 77001;
    }
}
