/*
 * Answers whether a given cell of the stage holds a given kind of tile, and rewrites cells as play
 * goes on. Main-layer queries read one code through Cell and compare it with a StageData constant.
 * Grouped queries pass several codes to CellIs, or the lowest and highest code of a family to
 * CellIn. Side layers (mud, pao, sand, the two borders, chain, colour, arrow and volution) keep
 * their own arrays and are read through LayerCell; the arrow and volution queries also return a
 * linked cell through LinkedCell. Setters write straight into _data or a layer array, and bomb
 * queries also fetch a starting counter from the StageData instance.
 */
using UnityEngine;

/// <summary>
/// Layout questions on cell (x, y) of the current stage (x the row, y the column) and the setters
/// that change a cell as the game goes on. A cell off the stage matches nothing.
/// </summary>
public partial class StageManager {
    // Plain cells, walls and mud
    public bool BackgroundBlockBlank(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLOCK_BLANK; }
    /// <summary>
    /// Gives both the wall code and the sun code to CellIs, so a sun cell counts as a wall here.
    /// For example, a cell holding BACKGROUND_SUN gives true from this method but false from
    /// BackgroundWallSingle, which tests the wall code alone.
    /// </summary>
    public bool BackgroundBlockWall(int x, int y) {
        return CellIs(x, y, StageData.BACKGROUND_BLOCK_WALL, StageData.BACKGROUND_SUN);
    }

    /// <summary>
    /// Strict form of BackgroundBlockWall: it compares by equality with the wall code only, so a
    /// sun cell returns false.
    /// </summary>
    public bool BackgroundWallSingle(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLOCK_WALL; }
    /// <summary>
    /// Sun alone, by equality. BackgroundBlockWall also accepts this code as a wall, so a caller
    /// that needs to tell sun from wall must call this method as well.
    /// </summary>
    public bool BackgroundSun(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_SUN; }
    /// <summary>
    /// Single exact code. SetBackgroundGold below writes the same constant into the main layer, so
    /// a cell set that way answers true here.
    /// </summary>
    public bool BackgroundBlockGold(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLOCK_GOLD; }
    /// <summary>
    /// Tests BACKGROUND_BLANK_NO_CUBE, not BACKGROUND_BLOCK_BLANK. A check that should accept
    /// either kind of blank cell has to call both this method and BackgroundBlockBlank.
    /// </summary>
    public bool BackgroundBlockBlankNoCube(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLANK_NO_CUBE; }
    /// <summary>
    /// Each of the four NoCubeMud queries compares with one exact code, so one call answers for one
    /// mud level only.
    /// </summary>
    public bool BackgroundBlankNoCubeMud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLANK_NO_CUBE_MUD_1; }
    public bool BackgroundBlankNoCubeMud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLANK_NO_CUBE_MUD_2; }
    public bool BackgroundBlankNoCubeMud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLANK_NO_CUBE_MUD_3; }
    public bool BackgroundBlankNoCubeMud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLANK_NO_CUBE_MUD_4; }
    /// <summary>
    /// Single-level mud queries on the main layer. BackgroundMudAll below answers for the mud
    /// family in one call, and the mud setters further down write these same constants.
    /// </summary>
    public bool BackgroundMud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUD_1; }
    public bool BackgroundMud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUD_2; }
    public bool BackgroundMud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUD_3; }
    public bool BackgroundMud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUD_4; }
    /// <summary>
    /// Passes only the first and last mud codes to CellIn instead of testing the four levels one by
    /// one. Which codes count as mud therefore rests on how those StageData values are ordered and
    /// on how CellIn compares them.
    /// </summary>
    public bool BackgroundMudAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_MUD_1, StageData.BACKGROUND_MUD_4);
    }

    /// <summary>
    /// Trapped fruit on a plain cell. The mud-trapped kind just below has its own constant, so each
    /// of the two queries answers for its own code only.
    /// </summary>
    public bool BackgroundBlockBlankTrappedFruit(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_TRAPPED_FRUIT; }
    /// <summary>
    /// Separate code from the plain trapped fruit, compared by equality.
    /// </summary>
    public bool BackgroundBlockTrappedInMudFruit(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_TRAPPED_IN_MUD_FRUIT;
    }

    /// <summary>
    /// Key, spread ice, honey and pumpkin 2 are single-code queries with no grouped form in this
    /// file.
    /// </summary>
    public bool BackgroundKey(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_KEY; }
    public bool BackgroundSpreadIce(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_SPREAD_ICE; }
    public bool BackgroundHoney(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_HONEY; }
    public bool BackgroundPumpkin2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PUMPKIN_2; }

    // Chains, bugs, cloud chains and keys
    public bool BackgroundBlockChain1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_1; }
    /// <summary>
    /// Chain levels 2 to 5 each compare with one code. No grouped query for these plain chain
    /// levels exists in this file, so a test for any chain level calls each method in turn.
    /// </summary>
    public bool BackgroundBlockChain2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_2; }
    public bool BackgroundBlockChain3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_3; }
    public bool BackgroundBlockChain4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_4; }
    public bool BackgroundBlockChain5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_5; }
    /// <summary>
    /// The ChainNMudM queries form a grid of chain level by mud level with one exact code per pair.
    /// For instance, BackgroundChain3Mud2 matches only BACKGROUND_CHAIN_3_MUD_2, not the code for
    /// chain 3 alone and not the one for mud 2 alone.
    /// </summary>
    public bool BackgroundChain1Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_1_MUD_1; }
    public bool BackgroundChain1Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_1_MUD_2; }
    public bool BackgroundChain1Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_1_MUD_3; }
    public bool BackgroundChain1Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_1_MUD_4; }
    /// <summary>
    /// Chain level 2 crossed with mud levels 1 to 4, built the same way as the chain 1 row above.
    /// </summary>
    public bool BackgroundChain2Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_2_MUD_1; }
    public bool BackgroundChain2Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_2_MUD_2; }
    public bool BackgroundChain2Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_2_MUD_3; }
    public bool BackgroundChain2Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_2_MUD_4; }
    /// <summary>
    /// Chain level 3 row of the same grid.
    /// </summary>
    public bool BackgroundChain3Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_3_MUD_1; }
    public bool BackgroundChain3Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_3_MUD_2; }
    public bool BackgroundChain3Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_3_MUD_3; }
    public bool BackgroundChain3Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_3_MUD_4; }
    /// <summary>
    /// Chain level 4 row of the grid.
    /// </summary>
    public bool BackgroundChain4Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_4_MUD_1; }
    public bool BackgroundChain4Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_4_MUD_2; }
    public bool BackgroundChain4Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_4_MUD_3; }
    public bool BackgroundChain4Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_4_MUD_4; }
    /// <summary>
    /// Chain level 5 row, which ends the grid at twenty combined codes in all.
    /// </summary>
    public bool BackgroundChain5Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_5_MUD_1; }
    public bool BackgroundChain5Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_5_MUD_2; }
    public bool BackgroundChain5Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_5_MUD_3; }
    public bool BackgroundChain5Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CHAIN_5_MUD_4; }
    /// <summary>
    /// Bug on a blank cell. The BugChain and BugMud queries after it each test their own combined
    /// code, so this one is false for a bug that also carries chain or mud.
    /// </summary>
    public bool BackgroundBlankFruitBug(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BLANK_FRUIT_BUG; }
    /// <summary>
    /// Bug with chain levels 1 to 5, one exact code per level.
    /// </summary>
    public bool BackgroundBugChain1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_CHAIN_1; }
    public bool BackgroundBugChain2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_CHAIN_2; }
    public bool BackgroundBugChain3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_CHAIN_3; }
    public bool BackgroundBugChain4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_CHAIN_4; }
    public bool BackgroundBugChain5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_CHAIN_5; }
    /// <summary>
    /// Bug with mud levels 1 to 4, one exact code per level.
    /// </summary>
    public bool BackgroundBugMud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_MUD_1; }
    public bool BackgroundBugMud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_MUD_2; }
    public bool BackgroundBugMud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_MUD_3; }
    public bool BackgroundBugMud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BUG_MUD_4; }
    /// <summary>
    /// Cloud chain has three levels in this file, against five for the plain chain queries above.
    /// </summary>
    public bool BackgroundCloudChain1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_1; }
    public bool BackgroundCloudChain2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_2; }
    public bool BackgroundCloudChain3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_3; }
    /// <summary>
    /// Cloud chain by mud grid, built like the chain by mud queries: three cloud chain levels times
    /// four mud levels, each method testing one combined code.
    /// </summary>
    public bool BackgroundCloudChain1Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_1_MUD_1; }
    public bool BackgroundCloudChain1Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_1_MUD_2; }
    public bool BackgroundCloudChain1Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_1_MUD_3; }
    public bool BackgroundCloudChain1Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_1_MUD_4; }
    public bool BackgroundCloudChain2Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_2_MUD_1; }
    public bool BackgroundCloudChain2Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_2_MUD_2; }
    public bool BackgroundCloudChain2Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_2_MUD_3; }
    public bool BackgroundCloudChain2Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_2_MUD_4; }
    public bool BackgroundCloudChain3Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_3_MUD_1; }
    public bool BackgroundCloudChain3Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_3_MUD_2; }
    public bool BackgroundCloudChain3Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_3_MUD_3; }
    public bool BackgroundCloudChain3Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_CHAIN_3_MUD_4; }
    /// <summary>
    /// Keyed cloud chain variants use their own KEY_CLOUD_CHAIN constants. A caller testing for any
    /// cloud chain has to check these as well as the plain cloud chain queries.
    /// </summary>
    public bool BackgroundKeyCloudChain1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_1; }
    public bool BackgroundKeyCloudChain2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_2; }
    public bool BackgroundKeyCloudChain3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_3; }
    /// <summary>
    /// Key cloud chain level 1 with mud 1. The eleven methods after it fill the rest of the
    /// three-by-four grid of key cloud chain level by mud level.
    /// </summary>
    public bool BackgroundKeyCloudChain1Mud1(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_1;
    }

    public bool BackgroundKeyCloudChain1Mud2(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_2;
    }

    public bool BackgroundKeyCloudChain1Mud3(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_3;
    }

    public bool BackgroundKeyCloudChain1Mud4(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_4;
    }

    /// <summary>
    /// Key cloud chain level 2 row, mud 1 to 4.
    /// </summary>
    public bool BackgroundKeyCloudChain2Mud1(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_1;
    }

    public bool BackgroundKeyCloudChain2Mud2(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_2;
    }

    public bool BackgroundKeyCloudChain2Mud3(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_3;
    }

    public bool BackgroundKeyCloudChain2Mud4(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_4;
    }

    /// <summary>
    /// Key cloud chain level 3 row, mud 1 to 4.
    /// </summary>
    public bool BackgroundKeyCloudChain3Mud1(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_1;
    }

    public bool BackgroundKeyCloudChain3Mud2(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_2;
    }

    public bool BackgroundKeyCloudChain3Mud3(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_3;
    }

    public bool BackgroundKeyCloudChain3Mud4(int x, int y) {
        return Cell(x, y) == StageData.BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_4;
    }

    /// <summary>
    /// CUBE6 chain levels 1 to 5, then CUBE6 cloud chain levels 1 to 3, each compared with one
    /// code.
    /// </summary>
    public bool BackgroundCube6Chain1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CHAIN_1; }
    public bool BackgroundCube6Chain2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CHAIN_2; }
    public bool BackgroundCube6Chain3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CHAIN_3; }
    public bool BackgroundCube6Chain4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CHAIN_4; }
    public bool BackgroundCube6Chain5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CHAIN_5; }
    public bool BackgroundCube6CloudChain1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CLOUD_CHAIN_1; }
    public bool BackgroundCube6CloudChain2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CLOUD_CHAIN_2; }
    public bool BackgroundCube6CloudChain3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CUBE6_CLOUD_CHAIN_3; }
    /// <summary>
    /// Spans from CUBE6_CHAIN_1 to CUBE6_CLOUD_CHAIN_3. Both the chain and the cloud chain codes
    /// above fall inside it only if StageData orders them between those two bounds.
    /// </summary>
    public bool BackgroundCube6ChainAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_CUBE6_CHAIN_1, StageData.BACKGROUND_CUBE6_CLOUD_CHAIN_3);
    }

    // Cloud walls, musks, mushrooms and fruit enemies
    public bool BackgroundCloudWall1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_1; }
    /// <summary>
    /// Cloud wall by mud grid: three cloud wall levels, each bare and with mud 1 to 4, one exact
    /// code per method.
    /// </summary>
    public bool BackgroundCloudWall1Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_1_MUD_1; }
    public bool BackgroundCloudWall1Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_1_MUD_2; }
    public bool BackgroundCloudWall1Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_1_MUD_3; }
    public bool BackgroundCloudWall1Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_1_MUD_4; }
    public bool BackgroundCloudWall2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_2; }
    public bool BackgroundCloudWall2Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_2_MUD_1; }
    public bool BackgroundCloudWall2Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_2_MUD_2; }
    public bool BackgroundCloudWall2Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_2_MUD_3; }
    public bool BackgroundCloudWall2Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_2_MUD_4; }
    public bool BackgroundCloudWall3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_3; }
    public bool BackgroundCloudWall3Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_3_MUD_1; }
    public bool BackgroundCloudWall3Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_3_MUD_2; }
    public bool BackgroundCloudWall3Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_3_MUD_3; }
    public bool BackgroundCloudWall3Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_CLOUD_WALL_3_MUD_4; }
    /// <summary>
    /// Two tests joined by ||. CellIs first checks the three plain wall codes one by one, and
    /// CellIn then takes the mud variants by their first and last code. A cell holding
    /// BACKGROUND_CLOUD_WALL_2 returns true from the first test, and the range is never checked.
    /// </summary>
    public bool BackgroundCloudWallAll(int x, int y) {
        return CellIs(x, y, StageData.BACKGROUND_CLOUD_WALL_1, StageData.BACKGROUND_CLOUD_WALL_2, StageData.BACKGROUND_CLOUD_WALL_3) ||
            CellIn(x, y, StageData.BACKGROUND_CLOUD_WALL_1_MUD_1, StageData.BACKGROUND_CLOUD_WALL_3_MUD_4);
    }

    /// <summary>
    /// Musk levels 1 to 3 and DMusk, each bare and with mud 1 to 4. No grouped musk query exists in
    /// this file, so a test for any musk calls each method needed.
    /// </summary>
    public bool BackgroundMusk1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_1; }
    public bool BackgroundMusk1Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_1_MUD_1; }
    public bool BackgroundMusk1Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_1_MUD_2; }
    public bool BackgroundMusk1Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_1_MUD_3; }
    public bool BackgroundMusk1Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_1_MUD_4; }
    /// <summary>
    /// Musk level 2 row: bare code, then mud 1 to 4.
    /// </summary>
    public bool BackgroundMusk2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_2; }
    public bool BackgroundMusk2Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_2_MUD_1; }
    public bool BackgroundMusk2Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_2_MUD_2; }
    public bool BackgroundMusk2Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_2_MUD_3; }
    public bool BackgroundMusk2Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_2_MUD_4; }
    /// <summary>
    /// Musk level 3 row: bare code, then mud 1 to 4.
    /// </summary>
    public bool BackgroundMusk3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_3; }
    public bool BackgroundMusk3Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_3_MUD_1; }
    public bool BackgroundMusk3Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_3_MUD_2; }
    public bool BackgroundMusk3Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_3_MUD_3; }
    public bool BackgroundMusk3Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSK_3_MUD_4; }
    /// <summary>
    /// DMusk is a separate family with its own bare code and four mud variants.
    /// </summary>
    public bool BackgroundDMusk(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_D_MUSK; }
    public bool BackgroundDMuskMud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_D_MUSK_MUD_1; }
    public bool BackgroundDMuskMud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_D_MUSK_MUD_2; }
    public bool BackgroundDMuskMud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_D_MUSK_MUD_3; }
    public bool BackgroundDMuskMud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_D_MUSK_MUD_4; }
    /// <summary>
    /// Mushroom levels 1 to 5, each bare and with mud 1 to 4. Each mud variant compares with the
    /// matching BACKGROUND_MUSHROOM_N_MUD_M constant.
    /// </summary>
    public bool BackgroundMushroom1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_1; }
    public bool BackgroundBlankMushroom1Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_1_MUD_1; }
    public bool BackgroundBlankMushroom1Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_1_MUD_2; }
    public bool BackgroundBlankMushroom1Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_1_MUD_3; }
    public bool BackgroundBlankMushroom1Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_1_MUD_4; }
    public bool BackgroundMushroom2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_2; }
    public bool BackgroundBlankMushroom2Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_2_MUD_1; }
    public bool BackgroundBlankMushroom2Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_2_MUD_2; }
    public bool BackgroundBlankMushroom2Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_2_MUD_3; }
    public bool BackgroundBlankMushroom2Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_2_MUD_4; }
    public bool BackgroundMushroom3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_3; }
    public bool BackgroundBlankMushroom3Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_3_MUD_1; }
    public bool BackgroundBlankMushroom3Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_3_MUD_2; }
    public bool BackgroundBlankMushroom3Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_3_MUD_3; }
    public bool BackgroundBlankMushroom3Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_3_MUD_4; }
    public bool BackgroundMushroom4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_4; }
    public bool BackgroundBlankMushroom4Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_4_MUD_1; }
    public bool BackgroundBlankMushroom4Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_4_MUD_2; }
    public bool BackgroundBlankMushroom4Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_4_MUD_3; }
    public bool BackgroundBlankMushroom4Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_4_MUD_4; }
    public bool BackgroundMushroom5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_5; }
    public bool BackgroundBlankMushroom5Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_5_MUD_1; }
    public bool BackgroundBlankMushroom5Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_5_MUD_2; }
    public bool BackgroundBlankMushroom5Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_5_MUD_3; }
    public bool BackgroundBlankMushroom5Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_MUSHROOM_5_MUD_4; }
    /// <summary>
    /// Two ranges joined by ||: the bare mushroom codes 1 to 5, then mushroom 1 mud 1 up to
    /// mushroom 5 mud 4. The second CellIn runs only when the first returns false.
    /// </summary>
    public bool BackgroundMushroomAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_MUSHROOM_1, StageData.BACKGROUND_MUSHROOM_5) ||
            CellIn(x, y, StageData.BACKGROUND_MUSHROOM_1_MUD_1, StageData.BACKGROUND_MUSHROOM_5_MUD_4);
    }

    /// <summary>
    /// Fruit enemy levels 1 to 3, each bare and with mud 1 to 4. Every method compares with a
    /// FRUIT_ENEMY constant of StageData.
    /// </summary>
    public bool BackgroundBlockEnemy1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_1; }
    public bool BackgroundEnemy1Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_1_MUD_1; }
    public bool BackgroundEnemy1Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_1_MUD_2; }
    public bool BackgroundEnemy1Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_1_MUD_3; }
    public bool BackgroundEnemy1Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_1_MUD_4; }
    public bool BackgroundBlockEnemy2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_2; }
    public bool BackgroundEnemy2Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_2_MUD_1; }
    public bool BackgroundEnemy2Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_2_MUD_2; }
    public bool BackgroundEnemy2Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_2_MUD_3; }
    public bool BackgroundEnemy2Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_2_MUD_4; }
    public bool BackgroundBlockEnemy3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_3; }
    public bool BackgroundEnemy3Mud1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_3_MUD_1; }
    public bool BackgroundEnemy3Mud2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_3_MUD_2; }
    public bool BackgroundEnemy3Mud3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_3_MUD_3; }
    public bool BackgroundEnemy3Mud4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FRUIT_ENEMY_3_MUD_4; }
    /// <summary>
    /// Same two-range shape as BackgroundMushroomAll: the bare enemy codes first, then the
    /// enemy-by-mud codes, with the second check skipped once the first is true.
    /// </summary>
    public bool BackgroundBlockEnemyAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_FRUIT_ENEMY_1, StageData.BACKGROUND_FRUIT_ENEMY_3) ||
            CellIn(x, y, StageData.BACKGROUND_FRUIT_ENEMY_1_MUD_1, StageData.BACKGROUND_FRUIT_ENEMY_3_MUD_4);
    }

    // Flowers and honey pots
    public bool BackgroundFlower1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1; }
    /// <summary>
    /// Flower 1 is tested bare and with cube 1 to 6. Flowers 2 and 3 have only cube variants in
    /// this file, and each method is one exact code.
    /// </summary>
    public bool BackgroundFlower1_Cube1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1_CUBE_1; }
    public bool BackgroundFlower1_Cube2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1_CUBE_2; }
    public bool BackgroundFlower1_Cube3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1_CUBE_3; }
    public bool BackgroundFlower1_Cube4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1_CUBE_4; }
    public bool BackgroundFlower1_Cube5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1_CUBE_5; }
    public bool BackgroundFlower1_Cube6(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_1_CUBE_6; }
    public bool BackgroundFlower2_Cube1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_2_CUBE_1; }
    public bool BackgroundFlower2_Cube2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_2_CUBE_2; }
    public bool BackgroundFlower2_Cube3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_2_CUBE_3; }
    public bool BackgroundFlower2_Cube4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_2_CUBE_4; }
    public bool BackgroundFlower2_Cube5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_2_CUBE_5; }
    public bool BackgroundFlower2_Cube6(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_2_CUBE_6; }
    public bool BackgroundFlower3_Cube1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_3_CUBE_1; }
    public bool BackgroundFlower3_Cube2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_3_CUBE_2; }
    public bool BackgroundFlower3_Cube3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_3_CUBE_3; }
    public bool BackgroundFlower3_Cube4(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_3_CUBE_4; }
    public bool BackgroundFlower3_Cube5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_3_CUBE_5; }
    public bool BackgroundFlower3_Cube6(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_FLOWER_3_CUBE_6; }
    /// <summary>
    /// Three honey pot codes, tested one at a time with no grouped form.
    /// </summary>
    public bool BackgroundHoneyPot1(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_HONEY_POT_1; }
    public bool BackgroundHoneyPot2(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_HONEY_POT_2; }
    public bool BackgroundHoneyPot3(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_HONEY_POT_3; }

    // Kinds that start as a cube of their own type (see GetBackgroundBlockType)
    public bool BackgroundWasher(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_WASHER; }
    public bool BackgroundSoap(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_SOAP; }
    /// <summary>
    /// Candy box 1 to 4 checked as one range through CellIn.
    /// </summary>
    public bool BackgroundCandyBox(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_CANDY_BOX_1, StageData.BACKGROUND_CANDY_BOX_4);
    }

    /// <summary>
    /// One CellIn range from CANDY_POT_1_1 to CANDY_POT_6_4, so every candy pot variant that
    /// StageData orders between those bounds answers true in one call.
    /// </summary>
    public bool BackgroundCandyPot(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_CANDY_POT_1_1, StageData.BACKGROUND_CANDY_POT_6_4);
    }

    /// <summary>
    /// Ball and ball spot are distinct codes, so a ball spot cell returns false here and the
    /// reverse.
    /// </summary>
    public bool BackgroundBall(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BALL; }
    public bool BackgroundBallSpot(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BALL_SPOT; }
    public bool BackgroundPiggy(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PIGGY; }
    /// <summary>
    /// Two UFO codes handed to CellIs. Either one makes the method true.
    /// </summary>
    public bool BackgroundUFO(int x, int y) { return CellIs(x, y, StageData.BACKGROUND_UFO_1, StageData.BACKGROUND_UFO_2); }
    /// <summary>
    /// Range whose lower bound is the bare BACKGROUND_HAT code and whose upper bound is
    /// BACKGROUND_HAT_6.
    /// </summary>
    public bool BackgroundHat(int x, int y) { return CellIn(x, y, StageData.BACKGROUND_HAT, StageData.BACKGROUND_HAT_6); }
    /// <summary>
    /// Windmill and Windmill5 are separate exact codes, and neither query accepts the other's code.
    /// </summary>
    public bool BackgroundWindmill(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_WINDMILL; }
    public bool BackgroundWindmill5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_WINDMILL_5; }
    /// <summary>
    /// Eggy 1 to 4 as one CellIn range.
    /// </summary>
    public bool BackgroundEggy(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_EGGY_1, StageData.BACKGROUND_EGGY_4);
    }

    /// <summary>
    /// Single code. BackgroundEggy does not name it, so whether an eggy pot cell also passes
    /// BackgroundEggy depends on where BACKGROUND_EGGY_POT falls against the eggy bounds.
    /// </summary>
    public bool BackgroundEggyPot(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_EGGY_POT; }
    /// <summary>
    /// One range from FOAMBLOCK_1_1 up to FOAMBLOCK_FIX_6, covering whatever foam block codes
    /// StageData places between them.
    /// </summary>
    public bool BackgroundFoamBlocksAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_FOAMBLOCK_1_1, StageData.BACKGROUND_FOAMBLOCK_FIX_6);
    }

    /// <summary>
    /// Top, right and top-right codes for bowling, pan and bear, one exact code per method. The All
    /// queries below use the top-right code as their upper bound.
    /// </summary>
    public bool BackgroundBowlingTop(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BOWLING_TOP; }
    public bool BackgroundBowlingRight(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BOWLING_RIGHT; }
    public bool BackgroundBowlingTopRight(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BOWLING_TOP_RIGHT; }
    public bool BackgroundPanTop(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PAN_TOP; }
    public bool BackgroundPanRight(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PAN_RIGHT; }
    public bool BackgroundPanTopRight(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PAN_TOP_RIGHT; }
    public bool BackgroundBearTop(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR_TOP; }
    public bool BackgroundBearRight(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR_RIGHT; }
    public bool BackgroundBearTopRight(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR_TOP_RIGHT; }
    /// <summary>
    /// Range from the bare bowling code to the bowling top-right code. Which of the Top and Right
    /// codes it includes depends on their StageData values.
    /// </summary>
    public bool BackgroundBowlingAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_BOWLING, StageData.BACKGROUND_BOWLING_TOP_RIGHT);
    }

    /// <summary>
    /// Bare pan and pan 5 as exact codes.
    /// </summary>
    public bool BackgroundPan(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PAN; }
    public bool BackgroundPan5(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_PAN_5; }
    /// <summary>
    /// Range from the bare pan code up to the pan top-right code.
    /// </summary>
    public bool BackgroundPanAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_PAN, StageData.BACKGROUND_PAN_TOP_RIGHT);
    }

    /// <summary>
    /// Bear, bear 20, 30 and 40 as four exact codes.
    /// </summary>
    public bool BackgroundBear(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR; }
    public bool BackgroundBear20(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR_20; }
    public bool BackgroundBear30(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR_30; }
    public bool BackgroundBear40(int x, int y) { return Cell(x, y) == StageData.BACKGROUND_BEAR_40; }
    /// <summary>
    /// Range from the bare bear code to the bear top-right code.
    /// </summary>
    public bool BackgroundBearAll(int x, int y) {
        return CellIn(x, y, StageData.BACKGROUND_BEAR, StageData.BACKGROUND_BEAR_TOP_RIGHT);
    }

    // Setters of the main layer: what a cell becomes once its cube is made or its cover is cleared
    public void SetBackgroundBlank(int x, int y) { _data[x, y] = StageData.BACKGROUND_BLOCK_BLANK; }
    /// <summary>
    /// Setters index _data directly instead of going through Cell, so the caller must pass a cell
    /// that is on the stage.
    /// </summary>
    public void SetBackgroundGold(int x, int y) { _data[x, y] = StageData.BACKGROUND_BLOCK_GOLD; }
    /// <summary>
    /// Each setter replaces the cell's whole code. Any other kind the cell held, such as a chain or
    /// bug variant, is gone after the call.
    /// </summary>
    public void SetBackgroundMud1(int x, int y) { _data[x, y] = StageData.BACKGROUND_MUD_1; }
    public void SetBackgroundMud2(int x, int y) { _data[x, y] = StageData.BACKGROUND_MUD_2; }
    public void SetBackgroundMud3(int x, int y) { _data[x, y] = StageData.BACKGROUND_MUD_3; }
    public void SetBackgroundMud4(int x, int y) { _data[x, y] = StageData.BACKGROUND_MUD_4; }

    // Mud and pao layers, levels 18 to 21
    public bool BackgroundFrameMud1(int x, int y) { return LayerCell(_dataMud, x, y) == StageData.BACKGROUND_MUD_1; }
    public bool BackgroundFrameMud2(int x, int y) { return LayerCell(_dataMud, x, y) == StageData.BACKGROUND_MUD_2; }
    public bool BackgroundFrameMud3(int x, int y) { return LayerCell(_dataMud, x, y) == StageData.BACKGROUND_MUD_3; }
    public bool BackgroundFrameMud4(int x, int y) { return LayerCell(_dataMud, x, y) == StageData.BACKGROUND_MUD_4; }
    /// <summary>
    /// The pao layer reuses the MUD_1 to MUD_4 constants as its four levels, stored in _dataPao
    /// rather than _dataMud.
    /// </summary>
    public bool BackgroundFramePao1(int x, int y) { return LayerCell(_dataPao, x, y) == StageData.BACKGROUND_MUD_1; }
    public bool BackgroundFramePao2(int x, int y) { return LayerCell(_dataPao, x, y) == StageData.BACKGROUND_MUD_2; }
    public bool BackgroundFramePao3(int x, int y) { return LayerCell(_dataPao, x, y) == StageData.BACKGROUND_MUD_3; }
    public bool BackgroundFramePao4(int x, int y) { return LayerCell(_dataPao, x, y) == StageData.BACKGROUND_MUD_4; }
    /// <summary>
    /// Four LayerCell lookups joined by ||, stopping at the first match. Unlike BackgroundMudAll it
    /// tests each level by equality, so only those four exact codes count.
    /// </summary>
    public bool BackgroundFramePaoAll(int x, int y) {
        return BackgroundFramePao1(x, y) || BackgroundFramePao2(x, y) || BackgroundFramePao3(x, y) || BackgroundFramePao4(x, y);
    }

    /// <summary>
    /// Writes 0 instead of a StageData constant to clear the pao value. The four setters after it
    /// write one level each, and like the main-layer setters they index the array directly.
    /// </summary>
    public void SetBackgroundFramePao0(int x, int y) { _dataPao[x, y] = 0; }
    public void SetBackgroundFramePao1(int x, int y) { _dataPao[x, y] = StageData.BACKGROUND_MUD_1; }
    public void SetBackgroundFramePao2(int x, int y) { _dataPao[x, y] = StageData.BACKGROUND_MUD_2; }
    public void SetBackgroundFramePao3(int x, int y) { _dataPao[x, y] = StageData.BACKGROUND_MUD_3; }
    public void SetBackgroundFramePao4(int x, int y) { _dataPao[x, y] = StageData.BACKGROUND_MUD_4; }

    // Sand layer
    public bool BackgroundFrameSand1(int x, int y) {
        // Sand levels live in their own _dataSand layer and are read through LayerCell.
        return LayerCell(_dataSand, x, y) == StageData.BACKGROUND_FRAME_SAND_1;
    }

    public bool BackgroundFrameSand2(int x, int y) {
        return LayerCell(_dataSand, x, y) == StageData.BACKGROUND_FRAME_SAND_2;
    }

    /// <summary>
    /// Two equality checks joined by ||, so only the two named sand codes count as sand.
    /// </summary>
    public bool BackgroundFrameSandAll(int x, int y) {
        return BackgroundFrameSand1(x, y) || BackgroundFrameSand2(x, y);
    }

    /// <summary>
    /// Clears with 0, like the pao clear. Setters 1 and 2 write the same constants the queries
    /// compare against.
    /// </summary>
    public void SetBackgroundFrameSand0(int x, int y) { _dataSand[x, y] = 0; }
    public void SetBackgroundFrameSand1(int x, int y) { _dataSand[x, y] = StageData.BACKGROUND_FRAME_SAND_1; }
    public void SetBackgroundFrameSand2(int x, int y) { _dataSand[x, y] = StageData.BACKGROUND_FRAME_SAND_2; }

    // Border layers: a border under the cell, and one on its right
    public bool BackgroundFrameBorderBottom1(int x, int y) {
        // Levels 1 to 4 and FIX are each tested as a separate exact code on _dataBorderBottom.
        return LayerCell(_dataBorderBottom, x, y) == StageData.BACKGROUND_FRAME_BORDER_1;
    }

    public bool BackgroundFrameBorderBottom2(int x, int y) {
        return LayerCell(_dataBorderBottom, x, y) == StageData.BACKGROUND_FRAME_BORDER_2;
    }

    public bool BackgroundFrameBorderBottom3(int x, int y) {
        return LayerCell(_dataBorderBottom, x, y) == StageData.BACKGROUND_FRAME_BORDER_3;
    }

    public bool BackgroundFrameBorderBottom4(int x, int y) {
        return LayerCell(_dataBorderBottom, x, y) == StageData.BACKGROUND_FRAME_BORDER_4;
    }

    /// <summary>
    /// FIX is compared by equality like the numbered levels, so a FIX border answers false to all
    /// four level queries unless StageData gives it the same value as one of them.
    /// </summary>
    public bool BackgroundFrameBorderBottomFix(int x, int y) {
        return LayerCell(_dataBorderBottom, x, y) == StageData.BACKGROUND_FRAME_BORDER_FIX;
    }

    /// <summary>
    /// Clears the bottom border with 0. The setters that follow write levels 1 to 3 directly into
    /// _dataBorderBottom.
    /// </summary>
    public void SetBackgroundFrameBorderBottom0(int x, int y) { _dataBorderBottom[x, y] = 0; }
    public void SetBackgroundFrameBorderBottom1(int x, int y) { _dataBorderBottom[x, y] = StageData.BACKGROUND_FRAME_BORDER_1; }
    public void SetBackgroundFrameBorderBottom2(int x, int y) { _dataBorderBottom[x, y] = StageData.BACKGROUND_FRAME_BORDER_2; }
    public void SetBackgroundFrameBorderBottom3(int x, int y) { _dataBorderBottom[x, y] = StageData.BACKGROUND_FRAME_BORDER_3; }
    /// <summary>
    /// Right border queries mirror the bottom ones on _dataBorderRight and use the same
    /// BACKGROUND_FRAME_BORDER constants.
    /// </summary>
    public bool BackgroundFrameBorderRight1(int x, int y) {
        return LayerCell(_dataBorderRight, x, y) == StageData.BACKGROUND_FRAME_BORDER_1;
    }

    public bool BackgroundFrameBorderRight2(int x, int y) {
        return LayerCell(_dataBorderRight, x, y) == StageData.BACKGROUND_FRAME_BORDER_2;
    }

    public bool BackgroundFrameBorderRight3(int x, int y) {
        return LayerCell(_dataBorderRight, x, y) == StageData.BACKGROUND_FRAME_BORDER_3;
    }

    public bool BackgroundFrameBorderRight4(int x, int y) {
        return LayerCell(_dataBorderRight, x, y) == StageData.BACKGROUND_FRAME_BORDER_4;
    }

    public bool BackgroundFrameBorderRightFix(int x, int y) {
        return LayerCell(_dataBorderRight, x, y) == StageData.BACKGROUND_FRAME_BORDER_FIX;
    }

    /// <summary>
    /// Right border clear and set, writing into _dataBorderRight by direct index in the same way as
    /// the bottom setters.
    /// </summary>
    public void SetBackgroundFrameBorderRight0(int x, int y) { _dataBorderRight[x, y] = 0; }
    public void SetBackgroundFrameBorderRight1(int x, int y) { _dataBorderRight[x, y] = StageData.BACKGROUND_FRAME_BORDER_1; }
    public void SetBackgroundFrameBorderRight2(int x, int y) { _dataBorderRight[x, y] = StageData.BACKGROUND_FRAME_BORDER_2; }
    public void SetBackgroundFrameBorderRight3(int x, int y) { _dataBorderRight[x, y] = StageData.BACKGROUND_FRAME_BORDER_3; }

    // Chain and colour layers
    public bool BackgroundFrameChain1(int x, int y) { return LayerCell(_dataChain, x, y) == 1; }
    /// <summary>
    /// The chain layer is compared with bare numbers 1 to 5 rather than StageData constants, so the
    /// value in _dataChain is the level itself. A cell holding 3 answers true only to
    /// BackgroundFrameChain3.
    /// </summary>
    public bool BackgroundFrameChain2(int x, int y) { return LayerCell(_dataChain, x, y) == 2; }
    public bool BackgroundFrameChain3(int x, int y) { return LayerCell(_dataChain, x, y) == 3; }
    public bool BackgroundFrameChain4(int x, int y) { return LayerCell(_dataChain, x, y) == 4; }
    public bool BackgroundFrameChain5(int x, int y) { return LayerCell(_dataChain, x, y) == 5; }
    /// <summary>
    /// The colour layer has one marked code, so this answers only whether the cell carries it, with
    /// no level.
    /// </summary>
    public bool BackgroundFrameColor(int x, int y) {
        return LayerCell(_dataColor, x, y) == StageData.BACKGROUND_FRAME_COLOR;
    }

    // Arrow layer. The first and last cell of a belt also give the linked cell: the last one's cube moves there.
    public bool BackgroundFrameArrowLeft(int x, int y) {
        // Compares with the bare direction code, without the start or end offset that the linked
        // queries below add to it.
        return LayerCell(_dataArrow, x, y) == StageData.BACKGROUND_FRAME_ARROW_LEFT;
    }

    public bool BackgroundFrameArrowLeftStart(int x, int y, out int targetRow, out int targetColum) {
        // Looks for the left code plus the start offset, so a start cell holds one summed value
        // that carries both direction and role. LinkedCell hands back the linked cell through
        // targetRow and targetColum.
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_LEFT + StageData.BACKGROUND_FRAME_ARROW_START, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowLeftEnd(int x, int y, out int targetRow, out int targetColum) {
        // Same lookup with the end offset added in place of the start offset.
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_LEFT + StageData.BACKGROUND_FRAME_ARROW_END, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowRight(int x, int y) {
        // Right arrow, bare code. The start and end queries below add the same offsets as for
        // left.
        return LayerCell(_dataArrow, x, y) == StageData.BACKGROUND_FRAME_ARROW_RIGHT;
    }

    public bool BackgroundFrameArrowRightStart(int x, int y, out int targetRow, out int targetColum) {
        // Example with start offset S: a right-belt start cell holds BACKGROUND_FRAME_ARROW_RIGHT
        // + S, and that sum is the value given to LinkedCell.
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_RIGHT + StageData.BACKGROUND_FRAME_ARROW_START, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowRightEnd(int x, int y, out int targetRow, out int targetColum) {
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_RIGHT + StageData.BACKGROUND_FRAME_ARROW_END, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowUp(int x, int y) {
        // Up arrow, bare code, followed by its start and end linked lookups.
        return LayerCell(_dataArrow, x, y) == StageData.BACKGROUND_FRAME_ARROW_UP;
    }

    public bool BackgroundFrameArrowUpStart(int x, int y, out int targetRow, out int targetColum) {
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_UP + StageData.BACKGROUND_FRAME_ARROW_START, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowUpEnd(int x, int y, out int targetRow, out int targetColum) {
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_UP + StageData.BACKGROUND_FRAME_ARROW_END, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowDown(int x, int y) {
        // Down arrow, bare code, followed by its start and end linked lookups, built the same way
        // as the other three directions.
        return LayerCell(_dataArrow, x, y) == StageData.BACKGROUND_FRAME_ARROW_DOWN;
    }

    public bool BackgroundFrameArrowDownStart(int x, int y, out int targetRow, out int targetColum) {
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_DOWN + StageData.BACKGROUND_FRAME_ARROW_START, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameArrowDownEnd(int x, int y, out int targetRow, out int targetColum) {
        return LinkedCell(_dataArrow, StageData.BACKGROUND_FRAME_ARROW_DOWN + StageData.BACKGROUND_FRAME_ARROW_END, x, y, out targetRow, out targetColum);
    }

    // Volution layer: a cube goes in at one cell and comes out at the linked one
    public bool BackgroundFrameVolumIn(int x, int y, out int targetRow, out int targetColum) {
        // Uses the IN code as it is, with no direction offset. LinkedCell fills targetRow and
        // targetColum.
        return LinkedCell(_dataVolution, StageData.BACKGROUND_FRAME_VOLUTION_IN, x, y, out targetRow, out targetColum);
    }

    public bool BackgroundFrameVolumOut(int x, int y, out int targetRow, out int targetColum) {
        // Same lookup on _dataVolution with the OUT code.
        return LinkedCell(_dataVolution, StageData.BACKGROUND_FRAME_VOLUTION_OUT, x, y, out targetRow, out targetColum);
    }

    // Bombs: the counter a bomb starts with is set per bomb kind in the stage file
    public bool BackgroundBomb1(int x, int y, out int counter) {
        // The counter is fetched from the StageData instance before the cell is tested. It is
        // therefore filled even when the method returns false, and GetInstance runs on every call
        // whatever the cell holds, so read counter only after a true result.
        counter = StageData.GetInstance().GetBombCounter(1);
        return Cell(x, y) == StageData.BACKGROUND_BOMB_1;
    }

    public bool BackgroundBomb2(int x, int y, out int counter) {
        // Same pattern for bomb kind 2: the counter comes from GetBombCounter(2) whether or not
        // the cell matches.
        counter = StageData.GetInstance().GetBombCounter(2);
        return Cell(x, y) == StageData.BACKGROUND_BOMB_2;
    }

    public bool BackgroundBomb3(int x, int y, out int counter) {
        // Bomb kind 3, passing 3 to GetBombCounter.
        counter = StageData.GetInstance().GetBombCounter(3);
        return Cell(x, y) == StageData.BACKGROUND_BOMB_3;
    }

    public bool BackgroundBomb5(int x, int y, out int counter) {
        // Bomb kind 5 passes 5 to GetBombCounter, so the number given always matches the digit in
        // the bomb constant the method tests.
        counter = StageData.GetInstance().GetBombCounter(5);
        return Cell(x, y) == StageData.BACKGROUND_BOMB_5;
    }
}
