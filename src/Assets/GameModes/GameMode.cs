namespace Assets.GameModes
{
    public static class GameMode
    {
        /// <summary>
        /// Runs the template's set-up steps in order on the configuration and returns it.
        /// </summary>
        public static GameConfiguration SetupGame(GameConfiguration config, IModeTemplate mode)
        {
            config = mode.SetupMultiplier(config);
            config = mode.SetupHPList(config);
            config = mode.SetupUnitList(config);
            config = mode.SetupAbility(config);
            config = mode.SetupRemainingValues(config);
            return config;
        }
    }
}
