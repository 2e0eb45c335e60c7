namespace ProxGame {

    /// <summary>
    /// Cube type codes that the stage layout starts. Plain fruits are 1 to 7, mushrooms 8 to 12,
    /// eggs 32 to 34, bombs 111/136/161/186, foam 666 to 701 and 780 to 785, fixed foam 702 to
    /// 713: those numbers are written in the game code and kept here. Kinds with no number in the
    /// code sit from 800 up.
    /// </summary>
    public enum FruitType {
        NONE = 0,
        DIAMOND = 4,            // the rolled fruit a gather-bird stage swaps for its bird start type
        YARN = 6,               // six-point cube; cube6 chain cells start as this
        ARCADE = 27,            // bug
        EGG = 32,               // eggs are 32 to 34; a gather-bird stage starts its birds as this one
        FLOWER = 36,            // every flower starts as this; FlowerCubeType tells them apart
        HAT = 64,               // the diamond that has to be brought down
        PIG = 65,               // the pig of a pig stage
        JUNGLE_FIVE = 111,      // bomb 1
        APPLE_FIVE = 136,       // bomb 2
        KIWI_FIVE = 161,        // bomb 3
        CONTRA_FIVE = 186,      // bomb 5
        SUPER_BLOCK = 663,
        FOAM_1_1 = 666,         // foam group g level l is FOAM_1_1 + (g - 1) * 6 + (l - 1)
        FOAM_FIX_1 = 702,       // fixed foam n is FOAM_FIX_1 + (n - 1)
        CANDY = 716,
        BALL = 745,             // golden cube
        PIGGY = 747,
        UFO_1 = 750,            // a UFO before its first hit
        UFO = 751,
        HAT_GATHER = 752,
        HAT_CUBE_1 = 753,       // hats 1 to 6 are 753 to 758
        WINDMILL = 759,
        EGGY = 763,
        BOWLING = 765,
        POWER_PAN_ALL = 769,
        POWER_BEAR_ALL = 773,
        FOAM_NORMAL_1 = 780,    // plain foam level n is FOAM_NORMAL_1 + (n - 1)
        BOMB5_GATHER = 786,
        SPREAD_ICE = 787,
        HAT_CUBE_NORMAL = 788,

        MUSK_WALL_1 = 801,      // cloud walls
        MUSK_WALL_2 = 802,
        MUSK_WALL_3 = 803,
        JUNGLE = 804,           // pumpkin
        CANYON = 805,           // honey pots 1 to 3
        UNKNOWN_PLANET = 806,
        MARINE = 807,
        PAPER_COW = 808,        // fruit enemies 1 to 3
        PAPER_TIGER = 809,
        PAPER_MONKEY = 810,
        POWER_WINDMILL = 811,   // the small windmill that turns for 5 seconds
        POWER_PAN1 = 812,
        POWER_PAN2 = 813,
        POWER_PAN3 = 814,
        POWER_BEAR_INIT = 815,
        WASHER = 816,
        SOAP = 817,
        CANDY_BOX_1 = 818,      // candy boxes 1 to 4 are 818 to 821
        CANDY_POT_1_1 = 822,    // candy pot colour c level l is CANDY_POT_1_1 + (c - 1) * 4 + (l - 1), up to 845
        BALL_SPOT = 846,
        EGGY_POT = 847,
        BIRD = 849              // gather code of the birds hatched from the eggs
    }
}
