/// <summary>
/// Plain enumerations with default numbering from zero: bonus kinds, CinematicBloc actions and
/// eases, and power types.
/// </summary>
public enum BonusType
{
    Sword,
    Health
}

public enum CinematicBlocAction
{
    PlayParticle,
    Nothing,
    Show,
    Hide,
    MoveX,
    MoveY,
    MoveZ,
    PlaySound,
    SpawnEntity,
    KillHud,
    WinGame,
    RestartGame
}

public enum CinematicBlocEase
{
    Linear,
    EaseIn,
    EaseOut,
    EaseInOut
}

public enum PowerType
{
    Fire,
    Electricity,
    Earth,
    Neutral,
    None
}
