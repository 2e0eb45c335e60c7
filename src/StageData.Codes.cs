/*
 * Holds the current stage as read from a text resource: the code values that cells of the main
 * grid and the frame grids can hold, the grids themselves and the header numbers. Within this
 * file, LoadStage fills everything. It clears the per-stage lists, walks the file line by line and
 * sends each key=value pair to its own case. A "layer" line reads the grid rows that follow it by
 * advancing the loop index itself. The "size" line allocates every grid through NewLayers, so it
 * has to come before any key that writes a cell. GetInstance hands out one shared object, and each
 * load overwrites that object in place.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The current stage as its file gives it: the header values and the layers. The layers are
/// indexed [row, colum] with row 0 at the bottom of the board. StageManager plays on copies of
/// them, so these stay as loaded for the counters in StageData.cs.
/// </summary>
public partial class StageData {

    // Codes of the main layer (_data)
    public const int BACKGROUND_BLOCK_BLANK = 0;    // a plain cell; cubes are born and fall here
    public const int BACKGROUND_BLOCK_WALL = 1;    // no cell at all
    public const int BACKGROUND_BLANK_NO_CUBE = 2;    // a cell that starts empty
    public const int BACKGROUND_BLOCK_GOLD = 3;    // a blank cell that turned gold
    public const int BACKGROUND_SUN = 4;    // counts as a wall; it powers the cells around it
    public const int BACKGROUND_TRAPPED_FRUIT = 5;
    public const int BACKGROUND_TRAPPED_IN_MUD_FRUIT = 6;
    public const int BACKGROUND_KEY = 7;    // a diamond already on the board

    // 8 and 9 stay unused: GetStageWallNum counts them as walls
    public const int BACKGROUND_BLANK_FRUIT_BUG = 10;
    public const int BACKGROUND_SPREAD_ICE = 11;
    public const int BACKGROUND_HONEY = 12;
    public const int BACKGROUND_PUMPKIN_2 = 13;

    /// <summary>
    /// Codes 14 to 17 are the start-empty cell of code 2 with mud levels 1 to 4, in the same order
    /// as codes 18 to 21.
    /// </summary>
    public const int BACKGROUND_BLANK_NO_CUBE_MUD_1 = 14;
    public const int BACKGROUND_BLANK_NO_CUBE_MUD_2 = 15;
    public const int BACKGROUND_BLANK_NO_CUBE_MUD_3 = 16;
    public const int BACKGROUND_BLANK_NO_CUBE_MUD_4 = 17;

    // mud levels 18 to 21, also the levels of the mud and pao layers
    public const int BACKGROUND_MUD_1 = 18;
    /// <summary>
    /// A mud code is 17 + level, so mud level 3 is code 20.
    /// </summary>
    public const int BACKGROUND_MUD_2 = 19;
    public const int BACKGROUND_MUD_3 = 20;
    public const int BACKGROUND_MUD_4 = 21;

    public const int BACKGROUND_CHAIN_1 = 22;
    /// <summary>
    /// A chain code is 21 + level, and a bug chain is 26 + level, so a bug chain of level 2 is 28.
    /// </summary>
    public const int BACKGROUND_CHAIN_2 = 23;
    public const int BACKGROUND_CHAIN_3 = 24;
    public const int BACKGROUND_CHAIN_4 = 25;
    public const int BACKGROUND_CHAIN_5 = 26;
    public const int BACKGROUND_BUG_CHAIN_1 = 27;
    public const int BACKGROUND_BUG_CHAIN_2 = 28;
    public const int BACKGROUND_BUG_CHAIN_3 = 29;
    public const int BACKGROUND_BUG_CHAIN_4 = 30;
    public const int BACKGROUND_BUG_CHAIN_5 = 31;
    public const int BACKGROUND_BUG_MUD_1 = 32;
    public const int BACKGROUND_BUG_MUD_2 = 33;
    public const int BACKGROUND_BUG_MUD_3 = 34;
    public const int BACKGROUND_BUG_MUD_4 = 35;
    public const int BACKGROUND_CLOUD_CHAIN_1 = 36;
    /// <summary>
    /// Cloud chains have three levels, and each key cloud chain is its cloud chain + 3: 36 becomes
    /// 39, 38 becomes 41.
    /// </summary>
    public const int BACKGROUND_CLOUD_CHAIN_2 = 37;
    public const int BACKGROUND_CLOUD_CHAIN_3 = 38;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_1 = 39;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_2 = 40;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_3 = 41;
    public const int BACKGROUND_CLOUD_WALL_1 = 42;
    public const int BACKGROUND_CLOUD_WALL_2 = 43;
    public const int BACKGROUND_CLOUD_WALL_3 = 44;
    public const int BACKGROUND_MUSK_1 = 45;
    public const int BACKGROUND_MUSK_2 = 46;
    public const int BACKGROUND_MUSK_3 = 47;
    public const int BACKGROUND_D_MUSK = 48;
    public const int BACKGROUND_MUSHROOM_1 = 49;
    public const int BACKGROUND_MUSHROOM_2 = 50;
    public const int BACKGROUND_MUSHROOM_3 = 51;
    public const int BACKGROUND_MUSHROOM_4 = 52;
    public const int BACKGROUND_MUSHROOM_5 = 53;
    public const int BACKGROUND_FRUIT_ENEMY_1 = 54;
    public const int BACKGROUND_FRUIT_ENEMY_2 = 55;
    public const int BACKGROUND_FRUIT_ENEMY_3 = 56;
    public const int BACKGROUND_HONEY_POT_1 = 57;
    public const int BACKGROUND_HONEY_POT_2 = 58;
    public const int BACKGROUND_HONEY_POT_3 = 59;

    // bombs 1, 2, 3 and 5; the counter they start with comes from the stage file
    public const int BACKGROUND_BOMB_1 = 60;
    public const int BACKGROUND_BOMB_2 = 61;
    public const int BACKGROUND_BOMB_3 = 62;
    public const int BACKGROUND_BOMB_5 = 63;

    public const int BACKGROUND_CUBE6_CHAIN_1 = 64;
    /// <summary>
    /// A cube6 chain code is 63 + level, and a cube6 cloud chain is 68 + level.
    /// </summary>
    public const int BACKGROUND_CUBE6_CHAIN_2 = 65;
    public const int BACKGROUND_CUBE6_CHAIN_3 = 66;
    public const int BACKGROUND_CUBE6_CHAIN_4 = 67;
    public const int BACKGROUND_CUBE6_CHAIN_5 = 68;
    public const int BACKGROUND_CUBE6_CLOUD_CHAIN_1 = 69;
    public const int BACKGROUND_CUBE6_CLOUD_CHAIN_2 = 70;
    public const int BACKGROUND_CUBE6_CLOUD_CHAIN_3 = 71;

    public const int BACKGROUND_FLOWER_1 = 72;
    /// <summary>
    /// From 73 on, a flower with a cube number is 72 + 6 × (flower − 1) + cube. Flower 2 with cube
    /// 3 is 72 + 6 + 3 = 81. Code 72 itself carries no cube number.
    /// </summary>
    public const int BACKGROUND_FLOWER_1_CUBE_1 = 73;
    public const int BACKGROUND_FLOWER_1_CUBE_2 = 74;
    public const int BACKGROUND_FLOWER_1_CUBE_3 = 75;
    public const int BACKGROUND_FLOWER_1_CUBE_4 = 76;
    public const int BACKGROUND_FLOWER_1_CUBE_5 = 77;
    public const int BACKGROUND_FLOWER_1_CUBE_6 = 78;
    public const int BACKGROUND_FLOWER_2_CUBE_1 = 79;
    public const int BACKGROUND_FLOWER_2_CUBE_2 = 80;
    public const int BACKGROUND_FLOWER_2_CUBE_3 = 81;
    public const int BACKGROUND_FLOWER_2_CUBE_4 = 82;
    public const int BACKGROUND_FLOWER_2_CUBE_5 = 83;
    public const int BACKGROUND_FLOWER_2_CUBE_6 = 84;
    public const int BACKGROUND_FLOWER_3_CUBE_1 = 85;
    public const int BACKGROUND_FLOWER_3_CUBE_2 = 86;
    public const int BACKGROUND_FLOWER_3_CUBE_3 = 87;
    public const int BACKGROUND_FLOWER_3_CUBE_4 = 88;
    public const int BACKGROUND_FLOWER_3_CUBE_5 = 89;
    public const int BACKGROUND_FLOWER_3_CUBE_6 = 90;

    // a kind with mud under it: each kind, then mud level 1 to 4
    public const int BACKGROUND_MUSHROOM_1_MUD_1 = 100;
    /// <summary>
    /// The code is 100 + 4 × (the kind's place in this list, counted from 0) + (mud level − 1). The
    /// third mushroom with mud 2 is 100 + 8 + 1 = 109. The 26 kinds times 4 levels fill 100 to 203.
    /// </summary>
    public const int BACKGROUND_MUSHROOM_1_MUD_2 = 101;
    public const int BACKGROUND_MUSHROOM_1_MUD_3 = 102;
    public const int BACKGROUND_MUSHROOM_1_MUD_4 = 103;
    public const int BACKGROUND_MUSHROOM_2_MUD_1 = 104;
    public const int BACKGROUND_MUSHROOM_2_MUD_2 = 105;
    public const int BACKGROUND_MUSHROOM_2_MUD_3 = 106;
    public const int BACKGROUND_MUSHROOM_2_MUD_4 = 107;
    public const int BACKGROUND_MUSHROOM_3_MUD_1 = 108;
    public const int BACKGROUND_MUSHROOM_3_MUD_2 = 109;
    public const int BACKGROUND_MUSHROOM_3_MUD_3 = 110;
    public const int BACKGROUND_MUSHROOM_3_MUD_4 = 111;
    public const int BACKGROUND_MUSHROOM_4_MUD_1 = 112;
    public const int BACKGROUND_MUSHROOM_4_MUD_2 = 113;
    public const int BACKGROUND_MUSHROOM_4_MUD_3 = 114;
    public const int BACKGROUND_MUSHROOM_4_MUD_4 = 115;
    public const int BACKGROUND_MUSHROOM_5_MUD_1 = 116;
    public const int BACKGROUND_MUSHROOM_5_MUD_2 = 117;
    public const int BACKGROUND_MUSHROOM_5_MUD_3 = 118;
    public const int BACKGROUND_MUSHROOM_5_MUD_4 = 119;
    public const int BACKGROUND_CHAIN_1_MUD_1 = 120;
    public const int BACKGROUND_CHAIN_1_MUD_2 = 121;
    public const int BACKGROUND_CHAIN_1_MUD_3 = 122;
    public const int BACKGROUND_CHAIN_1_MUD_4 = 123;
    public const int BACKGROUND_CHAIN_2_MUD_1 = 124;
    public const int BACKGROUND_CHAIN_2_MUD_2 = 125;
    public const int BACKGROUND_CHAIN_2_MUD_3 = 126;
    public const int BACKGROUND_CHAIN_2_MUD_4 = 127;
    public const int BACKGROUND_CHAIN_3_MUD_1 = 128;
    public const int BACKGROUND_CHAIN_3_MUD_2 = 129;
    public const int BACKGROUND_CHAIN_3_MUD_3 = 130;
    public const int BACKGROUND_CHAIN_3_MUD_4 = 131;
    public const int BACKGROUND_CHAIN_4_MUD_1 = 132;
    public const int BACKGROUND_CHAIN_4_MUD_2 = 133;
    public const int BACKGROUND_CHAIN_4_MUD_3 = 134;
    public const int BACKGROUND_CHAIN_4_MUD_4 = 135;
    public const int BACKGROUND_CHAIN_5_MUD_1 = 136;
    public const int BACKGROUND_CHAIN_5_MUD_2 = 137;
    public const int BACKGROUND_CHAIN_5_MUD_3 = 138;
    public const int BACKGROUND_CHAIN_5_MUD_4 = 139;
    public const int BACKGROUND_CLOUD_WALL_1_MUD_1 = 140;
    public const int BACKGROUND_CLOUD_WALL_1_MUD_2 = 141;
    public const int BACKGROUND_CLOUD_WALL_1_MUD_3 = 142;
    public const int BACKGROUND_CLOUD_WALL_1_MUD_4 = 143;
    public const int BACKGROUND_CLOUD_WALL_2_MUD_1 = 144;
    public const int BACKGROUND_CLOUD_WALL_2_MUD_2 = 145;
    public const int BACKGROUND_CLOUD_WALL_2_MUD_3 = 146;
    public const int BACKGROUND_CLOUD_WALL_2_MUD_4 = 147;
    public const int BACKGROUND_CLOUD_WALL_3_MUD_1 = 148;
    public const int BACKGROUND_CLOUD_WALL_3_MUD_2 = 149;
    public const int BACKGROUND_CLOUD_WALL_3_MUD_3 = 150;
    public const int BACKGROUND_CLOUD_WALL_3_MUD_4 = 151;
    public const int BACKGROUND_CLOUD_CHAIN_1_MUD_1 = 152;
    public const int BACKGROUND_CLOUD_CHAIN_1_MUD_2 = 153;
    public const int BACKGROUND_CLOUD_CHAIN_1_MUD_3 = 154;
    public const int BACKGROUND_CLOUD_CHAIN_1_MUD_4 = 155;
    public const int BACKGROUND_CLOUD_CHAIN_2_MUD_1 = 156;
    public const int BACKGROUND_CLOUD_CHAIN_2_MUD_2 = 157;
    public const int BACKGROUND_CLOUD_CHAIN_2_MUD_3 = 158;
    public const int BACKGROUND_CLOUD_CHAIN_2_MUD_4 = 159;
    public const int BACKGROUND_CLOUD_CHAIN_3_MUD_1 = 160;
    public const int BACKGROUND_CLOUD_CHAIN_3_MUD_2 = 161;
    public const int BACKGROUND_CLOUD_CHAIN_3_MUD_3 = 162;
    public const int BACKGROUND_CLOUD_CHAIN_3_MUD_4 = 163;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_1 = 164;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_2 = 165;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_3 = 166;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_4 = 167;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_1 = 168;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_2 = 169;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_3 = 170;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_4 = 171;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_1 = 172;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_2 = 173;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_3 = 174;
    public const int BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_4 = 175;
    public const int BACKGROUND_MUSK_1_MUD_1 = 176;
    public const int BACKGROUND_MUSK_1_MUD_2 = 177;
    public const int BACKGROUND_MUSK_1_MUD_3 = 178;
    public const int BACKGROUND_MUSK_1_MUD_4 = 179;
    public const int BACKGROUND_MUSK_2_MUD_1 = 180;
    public const int BACKGROUND_MUSK_2_MUD_2 = 181;
    public const int BACKGROUND_MUSK_2_MUD_3 = 182;
    public const int BACKGROUND_MUSK_2_MUD_4 = 183;
    public const int BACKGROUND_MUSK_3_MUD_1 = 184;
    public const int BACKGROUND_MUSK_3_MUD_2 = 185;
    public const int BACKGROUND_MUSK_3_MUD_3 = 186;
    public const int BACKGROUND_MUSK_3_MUD_4 = 187;
    public const int BACKGROUND_D_MUSK_MUD_1 = 188;
    public const int BACKGROUND_D_MUSK_MUD_2 = 189;
    public const int BACKGROUND_D_MUSK_MUD_3 = 190;
    public const int BACKGROUND_D_MUSK_MUD_4 = 191;
    public const int BACKGROUND_FRUIT_ENEMY_1_MUD_1 = 192;
    public const int BACKGROUND_FRUIT_ENEMY_1_MUD_2 = 193;
    public const int BACKGROUND_FRUIT_ENEMY_1_MUD_3 = 194;
    public const int BACKGROUND_FRUIT_ENEMY_1_MUD_4 = 195;
    public const int BACKGROUND_FRUIT_ENEMY_2_MUD_1 = 196;
    public const int BACKGROUND_FRUIT_ENEMY_2_MUD_2 = 197;
    public const int BACKGROUND_FRUIT_ENEMY_2_MUD_3 = 198;
    public const int BACKGROUND_FRUIT_ENEMY_2_MUD_4 = 199;
    public const int BACKGROUND_FRUIT_ENEMY_3_MUD_1 = 200;
    public const int BACKGROUND_FRUIT_ENEMY_3_MUD_2 = 201;
    public const int BACKGROUND_FRUIT_ENEMY_3_MUD_3 = 202;
    public const int BACKGROUND_FRUIT_ENEMY_3_MUD_4 = 203;

    // kinds that start as a cube of their own type (StageManager.GetBackgroundBlockType)
    public const int BACKGROUND_WASHER = 300;
    /// <summary>
    /// Codes from 300 on have three digits. A grid row can mix them with shorter codes because
    /// ReadNumbers splits on spaces and tabs, not on fixed widths.
    /// </summary>
    public const int BACKGROUND_SOAP = 301;
    public const int BACKGROUND_CANDY_BOX_1 = 302;
    public const int BACKGROUND_CANDY_BOX_2 = 303;
    public const int BACKGROUND_CANDY_BOX_3 = 304;
    public const int BACKGROUND_CANDY_BOX_4 = 305;

    // candy pot colour 1 to 6, level 1 to 4; GetCandyPotNum counts the range
    public const int BACKGROUND_CANDY_POT_1_1 = 306;
    /// <summary>
    /// A candy pot code is 306 + 4 × (colour − 1) + (level − 1). Colour 5 at level 3 is 306 + 16 +
    /// 2 = 324.
    /// </summary>
    public const int BACKGROUND_CANDY_POT_1_2 = 307;
    public const int BACKGROUND_CANDY_POT_1_3 = 308;
    public const int BACKGROUND_CANDY_POT_1_4 = 309;
    public const int BACKGROUND_CANDY_POT_2_1 = 310;
    public const int BACKGROUND_CANDY_POT_2_2 = 311;
    public const int BACKGROUND_CANDY_POT_2_3 = 312;
    public const int BACKGROUND_CANDY_POT_2_4 = 313;
    public const int BACKGROUND_CANDY_POT_3_1 = 314;
    public const int BACKGROUND_CANDY_POT_3_2 = 315;
    public const int BACKGROUND_CANDY_POT_3_3 = 316;
    public const int BACKGROUND_CANDY_POT_3_4 = 317;
    public const int BACKGROUND_CANDY_POT_4_1 = 318;
    public const int BACKGROUND_CANDY_POT_4_2 = 319;
    public const int BACKGROUND_CANDY_POT_4_3 = 320;
    public const int BACKGROUND_CANDY_POT_4_4 = 321;
    public const int BACKGROUND_CANDY_POT_5_1 = 322;
    public const int BACKGROUND_CANDY_POT_5_2 = 323;
    public const int BACKGROUND_CANDY_POT_5_3 = 324;
    public const int BACKGROUND_CANDY_POT_5_4 = 325;
    public const int BACKGROUND_CANDY_POT_6_1 = 326;
    public const int BACKGROUND_CANDY_POT_6_2 = 327;
    public const int BACKGROUND_CANDY_POT_6_3 = 328;
    public const int BACKGROUND_CANDY_POT_6_4 = 329;
    public const int BACKGROUND_BALL = 330;
    public const int BACKGROUND_BALL_SPOT = 331;
    public const int BACKGROUND_PIGGY = 332;
    public const int BACKGROUND_UFO_1 = 333;
    public const int BACKGROUND_UFO_2 = 334;
    public const int BACKGROUND_HAT = 335;
    public const int BACKGROUND_HAT_1 = 336;
    public const int BACKGROUND_HAT_2 = 337;
    public const int BACKGROUND_HAT_3 = 338;
    public const int BACKGROUND_HAT_4 = 339;
    public const int BACKGROUND_HAT_5 = 340;
    public const int BACKGROUND_HAT_6 = 341;
    public const int BACKGROUND_WINDMILL = 342;
    public const int BACKGROUND_WINDMILL_5 = 343;
    public const int BACKGROUND_EGGY_1 = 344;
    public const int BACKGROUND_EGGY_2 = 345;
    public const int BACKGROUND_EGGY_3 = 346;
    public const int BACKGROUND_EGGY_4 = 347;
    public const int BACKGROUND_EGGY_POT = 348;

    // foam group 1 to 6, level 1 to 6; GetStageFoamColorNum counts the range
    public const int BACKGROUND_FOAMBLOCK_1_1 = 349;
    /// <summary>
    /// A foam code is 349 + 6 × (group − 1) + (level − 1). Group 4 at level 2 is 349 + 18 + 1 =
    /// 368. Normal foam of level n is 384 + n, and fixed foam of level n is 390 + n.
    /// </summary>
    public const int BACKGROUND_FOAMBLOCK_1_2 = 350;
    public const int BACKGROUND_FOAMBLOCK_1_3 = 351;
    public const int BACKGROUND_FOAMBLOCK_1_4 = 352;
    public const int BACKGROUND_FOAMBLOCK_1_5 = 353;
    public const int BACKGROUND_FOAMBLOCK_1_6 = 354;
    public const int BACKGROUND_FOAMBLOCK_2_1 = 355;
    public const int BACKGROUND_FOAMBLOCK_2_2 = 356;
    public const int BACKGROUND_FOAMBLOCK_2_3 = 357;
    public const int BACKGROUND_FOAMBLOCK_2_4 = 358;
    public const int BACKGROUND_FOAMBLOCK_2_5 = 359;
    public const int BACKGROUND_FOAMBLOCK_2_6 = 360;
    public const int BACKGROUND_FOAMBLOCK_3_1 = 361;
    public const int BACKGROUND_FOAMBLOCK_3_2 = 362;
    public const int BACKGROUND_FOAMBLOCK_3_3 = 363;
    public const int BACKGROUND_FOAMBLOCK_3_4 = 364;
    public const int BACKGROUND_FOAMBLOCK_3_5 = 365;
    public const int BACKGROUND_FOAMBLOCK_3_6 = 366;
    public const int BACKGROUND_FOAMBLOCK_4_1 = 367;
    public const int BACKGROUND_FOAMBLOCK_4_2 = 368;
    public const int BACKGROUND_FOAMBLOCK_4_3 = 369;
    public const int BACKGROUND_FOAMBLOCK_4_4 = 370;
    public const int BACKGROUND_FOAMBLOCK_4_5 = 371;
    public const int BACKGROUND_FOAMBLOCK_4_6 = 372;
    public const int BACKGROUND_FOAMBLOCK_5_1 = 373;
    public const int BACKGROUND_FOAMBLOCK_5_2 = 374;
    public const int BACKGROUND_FOAMBLOCK_5_3 = 375;
    public const int BACKGROUND_FOAMBLOCK_5_4 = 376;
    public const int BACKGROUND_FOAMBLOCK_5_5 = 377;
    public const int BACKGROUND_FOAMBLOCK_5_6 = 378;
    public const int BACKGROUND_FOAMBLOCK_6_1 = 379;
    public const int BACKGROUND_FOAMBLOCK_6_2 = 380;
    public const int BACKGROUND_FOAMBLOCK_6_3 = 381;
    public const int BACKGROUND_FOAMBLOCK_6_4 = 382;
    public const int BACKGROUND_FOAMBLOCK_6_5 = 383;
    public const int BACKGROUND_FOAMBLOCK_6_6 = 384;
    public const int BACKGROUND_FOAMBLOCK_Normal_1 = 385;
    public const int BACKGROUND_FOAMBLOCK_Normal_2 = 386;
    public const int BACKGROUND_FOAMBLOCK_Normal_3 = 387;
    public const int BACKGROUND_FOAMBLOCK_Normal_4 = 388;
    public const int BACKGROUND_FOAMBLOCK_Normal_5 = 389;
    public const int BACKGROUND_FOAMBLOCK_Normal_6 = 390;
    public const int BACKGROUND_FOAMBLOCK_FIX_1 = 391;
    public const int BACKGROUND_FOAMBLOCK_FIX_2 = 392;
    public const int BACKGROUND_FOAMBLOCK_FIX_3 = 393;
    public const int BACKGROUND_FOAMBLOCK_FIX_4 = 394;
    public const int BACKGROUND_FOAMBLOCK_FIX_5 = 395;
    public const int BACKGROUND_FOAMBLOCK_FIX_6 = 396;

    // big pieces: the base cell, then the cells above, right and above-right of it
    public const int BACKGROUND_BOWLING = 397;
    /// <summary>
    /// Each big piece covers a 2 × 2 block. Because row 0 is at the bottom, TOP is the cell at row
    /// + 1 and RIGHT the cell at column + 1 of the base. PAN and BEAR have extra base codes before
    /// their three other cells.
    /// </summary>
    public const int BACKGROUND_BOWLING_TOP = 398;
    public const int BACKGROUND_BOWLING_RIGHT = 399;
    public const int BACKGROUND_BOWLING_TOP_RIGHT = 400;
    public const int BACKGROUND_PAN = 401;
    public const int BACKGROUND_PAN_5 = 402;
    public const int BACKGROUND_PAN_TOP = 403;
    public const int BACKGROUND_PAN_RIGHT = 404;
    public const int BACKGROUND_PAN_TOP_RIGHT = 405;
    public const int BACKGROUND_BEAR = 406;
    public const int BACKGROUND_BEAR_20 = 407;
    public const int BACKGROUND_BEAR_30 = 408;
    public const int BACKGROUND_BEAR_40 = 409;
    public const int BACKGROUND_BEAR_TOP = 410;
    public const int BACKGROUND_BEAR_RIGHT = 411;
    public const int BACKGROUND_BEAR_TOP_RIGHT = 412;

    // Codes of the frame layers, each layer its own grid

    // border layers: level 1 to 4, or fixed
    public const int BACKGROUND_FRAME_BORDER_1 = 1;
    /// <summary>
    /// These small values repeat main-layer codes (1 is also BACKGROUND_BLOCK_WALL), so a value
    /// means something only together with the grid it was read from.
    /// </summary>
    public const int BACKGROUND_FRAME_BORDER_2 = 2;
    public const int BACKGROUND_FRAME_BORDER_3 = 3;
    public const int BACKGROUND_FRAME_BORDER_4 = 4;
    public const int BACKGROUND_FRAME_BORDER_FIX = 5;

    // arrow layer: the direction, as GameCube's ARROW_MOVE_*; +10 the first cell of a belt, +20 its last
    public const int BACKGROUND_FRAME_ARROW_LEFT = 1;
    /// <summary>
    /// Example: the first cell of a belt moving up is 3 + 10 = 13, and the last cell of one moving
    /// left is 1 + 20 = 21.
    /// </summary>
    public const int BACKGROUND_FRAME_ARROW_RIGHT = 2;
    public const int BACKGROUND_FRAME_ARROW_UP = 3;
    public const int BACKGROUND_FRAME_ARROW_DOWN = 4;
    public const int BACKGROUND_FRAME_ARROW_START = 10;
    public const int BACKGROUND_FRAME_ARROW_END = 20;

    // volution layer: where a cube goes in, and where it comes out
    public const int BACKGROUND_FRAME_VOLUTION_IN = 1;
    public const int BACKGROUND_FRAME_VOLUTION_OUT = 2;

    // colour layer: the cube on it changes colour
    public const int BACKGROUND_FRAME_COLOR = 1;

    // sand layer: level 1 or 2
    public const int BACKGROUND_FRAME_SAND_1 = 1;
    public const int BACKGROUND_FRAME_SAND_2 = 2;

    /// <summary>
    /// Created on the first GetInstance call and shared by every caller afterwards.
    /// </summary>
    private static StageData _instance;

    // Main layer. It holds three rows more than the board (see GetStageRow); the second of them
    // marks the columns where no diamond is born.
    public int[,] _data;
    // Frame layers, board size, 0 where the cell has nothing of the kind.
    public int[,] _dataMud;
    /// <summary>
    /// NewLayers gives every frame grid the same rows × colums size, so one [row, colum] index
    /// reaches the same board cell in each of them.
    /// </summary>
    public int[,] _dataPao;
    public int[,] _dataSand;
    public int[,] _dataChain;
    public int[,] _dataColor;
    public int[,] _dataArrow;
    public int[,] _dataVolution;
    public int[,] _dataBorderBottom;
    public int[,] _dataBorderRight;
    // The cell a belt end or a volution cell is linked to.
    public int[,] _linkRow;
    /// <summary>
    /// Written only by link lines: for "link=ROW COLUM TOROW TOCOLUM", the cell [ROW, COLUM] gets
    /// TOROW in _linkRow and TOCOLUM here.
    /// </summary>
    public int[,] _linkColum;

    /// <summary>
    /// LoadStage does not reset mode, moves, cubeTypeCount or the gaps. A file that leaves one of
    /// them out keeps the value of the stage loaded before, or 0 if no stage has been loaded yet.
    /// </summary>
    public int mode;
    public int moves;
    public int cubeTypeCount;
    public int leftGap;
    public int rightGap;
    public int topGap;
    public int bottomGap;
    /// <summary>
    /// Reset to 0 at each load, then set by a pigs line.
    /// </summary>
    public int pigTarget;
    /// <summary>
    /// Replaced by the whole number list of a colorseq line. It is an empty array, not null, when
    /// the file has no such line.
    /// </summary>
    public int[] colorSeq = new int[0];
    // Gather targets in slot order; a target of -1 is counted from the layout.
    public List<int> gatherTypes = new List<int>();
    /// <summary>
    /// Always as long as gatherTypes: index i of both lists describes one target. A "gather" line
    /// appends to both lists.
    /// </summary>
    public List<int> gatherTargets = new List<int>();
    /// <summary>
    /// The kind or fruit number indexes these arrays directly, so bomb kinds 0 to 5 and rescue
    /// fruits 0 to 2 fit. Both arrays are replaced by zeroed ones at each load, so a kind the file
    /// leaves out reads 0.
    /// </summary>
    private int[] _bombCounter = new int[6];
    private int[] _rescueCredit = new int[3];

    /// <summary>
    /// NewLayers allocates new arrays, so a caller that kept a grid reference from before a load
    /// with a size line still holds the old grid.
    /// </summary>
    public static StageData GetInstance() {
        if(_instance == null) {
            _instance = new StageData();
        }
        return _instance;
    }

    // The counter a bomb of kind 1, 2, 3 or 5 starts with.
    public int GetBombCounter(int bomb) {
        // Bomb 5 reads slot 5. A number above 5 or below 0 throws IndexOutOfRangeException.
        return _bombCounter[bomb];
    }

    // The credit trapped fruit 1 or 2 needs to be rescued.
    public int GetRescueCredit(int i) {
        // Valid numbers are 0 to 2, since the array has three slots.
        return _rescueCredit[i];
    }

    /// <summary>
    /// Loads Resources/stages/stageN.txt. Lines are key=value; "#" starts a comment line.
    /// size=ROWS COLUMS comes first. Then mode, moves, cubetypes, gaps=LEFT RIGHT TOP BOTTOM,
    /// one gather=TYPE [COUNT] per target, bomb=KIND COUNTER, rescue=FRUIT CREDIT, pigs, colorseq,
    /// nodiamond=COLUMS and link=ROW COLUM TOROW TOCOLUM (rows counted from the bottom). A line
    /// layer=NAME is followed by ROWS lines of COLUMS numbers, the top row first. Layers left out
    /// stay 0.
    /// </summary>
    public void LoadStage(int stage) {
        Debug.Log("StageData LoadStage  stage=" + stage);
        TextAsset asset = Resources.Load("stages/stage" + stage) as TextAsset;
        // A missing file returns before anything is cleared, so all data from the previous load
        // stays as it was.
        if(asset == null) {
            Debug.Log("StageData LoadStage  no file for stage " + stage);
            return;
        }

        // Gather lines append rather than set, so the lists must be emptied first or targets from
        // the previous stage would be kept.
        gatherTypes.Clear();
        gatherTargets.Clear();
        colorSeq = new int[0];
        pigTarget = 0;
        _bombCounter = new int[6];
        _rescueCredit = new int[3];

        // Splitting on '\n' leaves a '\r' at the end of CRLF lines. Trim removes it here. Grid
        // lines read further down are not trimmed, but int.Parse accepts the trailing '\r' as
        // white space.
        string[] lines = asset.text.Split('\n');
        int rows = 0;
        for(int n = 0; n < lines.Length; n++) {
            string line = lines[n].Trim();
            if(line.Length == 0 || line.StartsWith("#")) {
                continue;
            }
            // Key and value split at the first '='. A line without '=' makes IndexOf return -1,
            // and Substring then throws ArgumentOutOfRangeException.
            string key = line.Substring(0, line.IndexOf('=')).Trim();
            string value = line.Substring(line.IndexOf('=') + 1).Trim();
            // Every key except layer has its value parsed as numbers before the switch. So an
            // unknown key reaches the default log only if its value is numeric; otherwise
            // int.Parse throws FormatException first.
            int[] v = (key == "layer") ? null : ReadNumbers(value);
            switch(key) {
            case "size":
                // rows is kept so that the nodiamond and layer cases know the grid height. A layer
                // line before size sees rows = 0 and reads no grid lines.
                rows = v[0];
                NewLayers(v[0], v[1]);
                break;
            case "mode":
                mode = v[0];
                break;
            case "moves":
                moves = v[0];
                break;
            case "cubetypes":
                cubeTypeCount = v[0];
                break;
            case "gaps":
                leftGap = v[0];
                rightGap = v[1];
                topGap = v[2];
                bottomGap = v[3];
                break;
            case "gather":
                gatherTypes.Add(v[0]);
                // "gather=3 20" adds type 3 with target 20. "gather=5" adds type 5 with target -1.
                gatherTargets.Add(v.Length > 1 ? v[1] : -1);
                break;
            case "bomb":
                // "bomb=5 8" sets slot 5 to 8, which GetBombCounter(5) then returns.
                _bombCounter[v[0]] = v[1];
                break;
            case "rescue":
                _rescueCredit[v[0]] = v[1];
                break;
            case "pigs":
                pigTarget = v[0];
                break;
            case "colorseq":
                colorSeq = v;
                break;
            case "nodiamond":
                // With rows = 9, _data has 12 rows, and rows + 1 = 10 is the second of the three
                // extra rows. "nodiamond=0 4" puts 1 in columns 0 and 4 of that row.
                for(int c = 0; c < v.Length; c++) {
                    _data[rows + 1, v[c]] = 1;
                }
                break;
            case "link":
                // ROW and COLUM index the grids directly, so they count from the bottom row and
                // from 0.
                _linkRow[v[0], v[1]] = v[2];
                _linkColum[v[0], v[1]] = v[3];
                break;
            case "layer":
                // The value here is a layer name, not numbers. An unknown name is logged by
                // GetLayer, which returns null, and then writing the first cell throws
                // NullReferenceException.
                int[,] layer = GetLayer(value);
                // i counts down, so with rows = 3 the next three lines fill rows 2, 1 and 0. The
                // first line in the file is therefore the top of the board.
                for(int i = rows - 1; i >= 0; i--) {
                    // Advancing the outer index consumes the grid lines so they are not read as
                    // keys. Blank or '#' lines are not skipped inside a block: a blank line leaves
                    // its row at 0, a '#' line makes int.Parse throw, and a file that ends early
                    // makes lines[n] throw.
                    n++;
                    int[] cells = ReadNumbers(lines[n]);
                    // A line with fewer numbers than colums leaves the remaining cells 0. A line
                    // with more numbers throws IndexOutOfRangeException.
                    for(int j = 0; j < cells.Length; j++) {
                        layer[i, j] = cells[j];
                    }
                }
                break;
            default:
                // The key is ignored after logging, so the rest of the file still loads.
                Debug.Log("StageData LoadStage  unknown key " + key);
                break;
            }
        }
    }

    /// <summary>
    /// Each call replaces every grid with fresh zeroed arrays. That is why layers the file leaves
    /// out read 0 and nothing from the previous stage remains in them.
    /// </summary>
    private void NewLayers(int rows, int colums) {
        // Three more rows than the board: rows 0 to rows − 1 are the board, and a layer=data block
        // fills only those. Among the extra rows, only row rows + 1 is written here, by nodiamond.
        _data = new int[rows + 3, colums];
        _dataMud = new int[rows, colums];
        _dataPao = new int[rows, colums];
        _dataSand = new int[rows, colums];
        _dataChain = new int[rows, colums];
        _dataColor = new int[rows, colums];
        _dataArrow = new int[rows, colums];
        _dataVolution = new int[rows, colums];
        _dataBorderBottom = new int[rows, colums];
        _dataBorderRight = new int[rows, colums];
        _linkRow = new int[rows, colums];
        _linkColum = new int[rows, colums];
    }

    /// <summary>
    /// The name arrives already trimmed and must match exactly, so "Mud" or "border_bottom" fall
    /// through to the log and return null.
    /// </summary>
    private int[,] GetLayer(string name) {
        switch(name) {
        case "data": return _data;
        case "mud": return _dataMud;
        case "pao": return _dataPao;
        case "sand": return _dataSand;
        case "chain": return _dataChain;
        case "color": return _dataColor;
        case "arrow": return _dataArrow;
        case "volution": return _dataVolution;
        case "borderbottom": return _dataBorderBottom;
        case "borderright": return _dataBorderRight;
        }
        Debug.Log("StageData GetLayer  unknown layer " + name);
        return null;
    }

    private static int[] ReadNumbers(string text) {
        // Runs of spaces or tabs count as one separator because empty entries are dropped, so "12
        // 7\t3" gives {12, 7, 3}. Empty text gives an empty array.
        string[] parts = text.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
        int[] numbers = new int[parts.Length];
        for(int i = 0; i < parts.Length; i++) {
            // int.Parse accepts a leading sign and surrounding white space but throws
            // FormatException on any other text, such as a "#".
            numbers[i] = int.Parse(parts[i]);
        }
        return numbers;
    }
}
