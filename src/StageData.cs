/*
 * Answers questions about a stage's layout by scanning the integer cell codes in _data, plus the
 * _dataMud and _dataPao layers for mud targets. Counting methods walk every playable cell and add
 * one for each matching code to give goal totals, while the Have methods stop at the first match.
 * Playable height comes from GetStageRow, which leaves the last three rows of _data out of the
 * play area, and DiamondForbiddenBirthInColum reads one of those extra rows. When _data is null,
 * GetStageRow gives 0, so the counting and Have scans return 0 or false.
 */
using UnityEngine;

public partial class StageData {

    //田里這個stage一共有幾個目標
    public int GetStageTargetMud() {
        // Counting is per cell. The whole condition is one OR, so a cell whose _data and _dataMud
        // codes both match still adds only 1. The _data side covers plain mud and mud combined
        // with blank-no-cube, bug, mushroom, chain, musk, fruit-enemy, cloud-chain and
        // key-cloud-chain cells, at four mud levels each. _dataMud is checked only for the four
        // plain mud codes. Example: three _data cells at BACKGROUND_CHAIN_2_MUD_3 plus two other
        // cells whose _dataMud is BACKGROUND_MUD_1 give 5.
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            // Width comes from the GameEngine singleton rather than from _data. This and the other
            // counting scans therefore assume colum is no larger than _data.GetLength(1); a larger
            // value would index past the array.
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(
                    _data[i,j] == BACKGROUND_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUD_4 ||

                    _data[i,j] == BACKGROUND_BLANK_NO_CUBE_MUD_1 ||
                    _data[i,j] == BACKGROUND_BLANK_NO_CUBE_MUD_2 ||
                    _data[i,j] == BACKGROUND_BLANK_NO_CUBE_MUD_3 ||
                    _data[i,j] == BACKGROUND_BLANK_NO_CUBE_MUD_4 ||

                    _data[i,j] == BACKGROUND_BUG_MUD_1 ||
                    _data[i,j] == BACKGROUND_BUG_MUD_2 ||
                    _data[i,j] == BACKGROUND_BUG_MUD_3 ||
                    _data[i,j] == BACKGROUND_BUG_MUD_4 ||



                    _data[i,j] == BACKGROUND_MUSHROOM_1_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_1_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_1_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_1_MUD_4 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_2_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_2_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_2_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_2_MUD_4 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_3_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_3_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_3_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_3_MUD_4 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_4_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_4_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_4_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_4_MUD_4 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_5_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_5_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_5_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSHROOM_5_MUD_4 ||
                    _data[i,j] == BACKGROUND_CHAIN_1_MUD_1 ||
                    _data[i,j] == BACKGROUND_CHAIN_1_MUD_2 ||
                    _data[i,j] == BACKGROUND_CHAIN_1_MUD_3 ||
                    _data[i,j] == BACKGROUND_CHAIN_1_MUD_4 ||
                    _data[i,j] == BACKGROUND_CHAIN_2_MUD_1 ||
                    _data[i,j] == BACKGROUND_CHAIN_2_MUD_2 ||
                    _data[i,j] == BACKGROUND_CHAIN_2_MUD_3 ||
                    _data[i,j] == BACKGROUND_CHAIN_2_MUD_4 ||
                    _data[i,j] == BACKGROUND_CHAIN_3_MUD_1 ||
                    _data[i,j] == BACKGROUND_CHAIN_3_MUD_2 ||
                    _data[i,j] == BACKGROUND_CHAIN_3_MUD_3 ||
                    _data[i,j] == BACKGROUND_CHAIN_3_MUD_4 ||
                    _data[i,j] == BACKGROUND_CHAIN_4_MUD_1 ||
                    _data[i,j] == BACKGROUND_CHAIN_4_MUD_2 ||
                    _data[i,j] == BACKGROUND_CHAIN_4_MUD_3 ||
                    _data[i,j] == BACKGROUND_CHAIN_4_MUD_4 ||
                    _data[i,j] == BACKGROUND_CHAIN_5_MUD_1 ||
                    _data[i,j] == BACKGROUND_CHAIN_5_MUD_2 ||
                    _data[i,j] == BACKGROUND_CHAIN_5_MUD_3 ||
                    _data[i,j] == BACKGROUND_CHAIN_5_MUD_4 ||   
                                     
                    _data[i,j] == BACKGROUND_MUSK_1_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSK_1_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSK_1_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSK_1_MUD_4 ||
                    _data[i,j] == BACKGROUND_MUSK_2_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSK_2_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSK_2_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSK_2_MUD_4 || 
                    _data[i,j] == BACKGROUND_MUSK_3_MUD_1 ||
                    _data[i,j] == BACKGROUND_MUSK_3_MUD_2 ||
                    _data[i,j] == BACKGROUND_MUSK_3_MUD_3 ||
                    _data[i,j] == BACKGROUND_MUSK_3_MUD_4 ||
                    _data[i,j] == BACKGROUND_D_MUSK_MUD_1 ||
                    _data[i,j] == BACKGROUND_D_MUSK_MUD_2 ||
                    _data[i,j] == BACKGROUND_D_MUSK_MUD_3 ||
                    _data[i,j] == BACKGROUND_D_MUSK_MUD_4 ||
                    
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_1_MUD_1 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_1_MUD_2 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_1_MUD_3 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_1_MUD_4 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_2_MUD_1 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_2_MUD_2 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_2_MUD_3 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_2_MUD_4 || 
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_3_MUD_1 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_3_MUD_2 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_3_MUD_3 ||
                    _data[i,j] == BACKGROUND_FRUIT_ENEMY_3_MUD_4 ||
                    
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_1_MUD_1 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_1_MUD_2 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_1_MUD_3 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_1_MUD_4 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_2_MUD_1 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_2_MUD_2 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_2_MUD_3 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_2_MUD_4 || 
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_3_MUD_1 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_3_MUD_2 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_3_MUD_3 ||
                    _data[i,j] == BACKGROUND_CLOUD_CHAIN_3_MUD_4 ||

                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_1 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_2 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_3 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_4 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_1 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_2 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_3 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_4 || 
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_1 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_2 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_3 ||
                    _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_4 

                    ||

                    _dataMud[i, j] == BACKGROUND_MUD_1 ||
                    _dataMud[i, j] == BACKGROUND_MUD_2 ||
                    _dataMud[i, j] == BACKGROUND_MUD_3 ||
                    _dataMud[i, j] == BACKGROUND_MUD_4
                    ) {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Returns true at the first washer cell found. It returns false when there is none, or when
    /// _data is null, because GetStageRow then gives 0 and the loops never run.
    /// </summary>
    public bool HaveWasher() {
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(_data[i,j] == BACKGROUND_WASHER) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same early-exit scan as HaveWasher, matching the single soap code.
    /// </summary>
    public bool HaveSoap() {
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(_data[i,j] == BACKGROUND_SOAP) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Either of the two UFO codes is enough to return true.
    /// </summary>
    public bool HaveUFO() {
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(_data[i,j] == BACKGROUND_UFO_1 || _data[i,j] == BACKGROUND_UFO_2) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true as soon as any of the four candy-box codes appears; how many of each exist is
    /// not tracked.
    /// </summary>
    public bool HaveCandyBox() {
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(_data[i,j] == BACKGROUND_CANDY_BOX_1
                    || _data[i,j] == BACKGROUND_CANDY_BOX_2
                    || _data[i,j] == BACKGROUND_CANDY_BOX_3
                    || _data[i,j] == BACKGROUND_CANDY_BOX_4) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The two separate checks act as one OR, so a stage with only BACKGROUND_MUSHROOM_5 cells
    /// returns true just as one with only BACKGROUND_MUSHROOM_4 does. Other mushroom codes,
    /// including the mud-combined ones, do not count.
    /// </summary>
    public bool HaveMushroom45() {
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(_data[i,j] == BACKGROUND_MUSHROOM_4) {
                    return true;
                }
                if(_data[i,j] == BACKGROUND_MUSHROOM_5) {
                    return true;
                }
            }
        }
        return false;
    }

    public int GetCandyPotNum() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                // This is a range test rather than a list. Every code numerically from
                // BACKGROUND_CANDY_POT_1_1 through BACKGROUND_CANDY_POT_6_4 inclusive counts, so
                // the result depends on how the constants are numbered. Adding or renumbering a
                // code inside that span changes the total.
                if(_data[i,j] >= BACKGROUND_CANDY_POT_1_1 && _data[i,j] <= BACKGROUND_CANDY_POT_6_4) {
                    count += 1;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Single-code early-exit check. The four eggy codes counted by GetStageTargetEggy are separate
    /// constants and are not tested here.
    /// </summary>
    public bool HaveEggyPot() {
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(_data[i,j] == BACKGROUND_EGGY_POT) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads only the _dataPao layer and matches it against the same four plain mud codes that
    /// GetStageTargetMud tests in _dataMud; codes in _data are ignored here.
    /// </summary>
    public int GetStageTargetPao() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                if(

                    _dataPao[i,j] == BACKGROUND_MUD_1 ||
                    _dataPao[i,j] == BACKGROUND_MUD_2 ||
                    _dataPao[i,j] == BACKGROUND_MUD_3 ||
                    _dataPao[i,j] == BACKGROUND_MUD_4
                    ) {
                    count++;
                }
            }
        }
        return count;
    }

    public int GetStageTargetFoam() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                // Matches six colored foam groups of six codes each plus the six Normal codes, 42
                // codes in all. The FIX codes are counted separately by GetStageTargetFoamFix.
                if(
                    _data[i,j] == BACKGROUND_FOAMBLOCK_1_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_1_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_1_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_1_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_1_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_1_6 ||

                    _data[i,j] == BACKGROUND_FOAMBLOCK_2_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_2_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_2_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_2_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_2_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_2_6 ||

                    _data[i,j] == BACKGROUND_FOAMBLOCK_3_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_3_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_3_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_3_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_3_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_3_6 ||

                    _data[i,j] == BACKGROUND_FOAMBLOCK_4_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_4_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_4_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_4_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_4_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_4_6 ||

                    _data[i,j] == BACKGROUND_FOAMBLOCK_5_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_5_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_5_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_5_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_5_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_5_6 ||

                    _data[i,j] == BACKGROUND_FOAMBLOCK_6_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_6_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_6_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_6_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_6_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_6_6 ||

                    _data[i,j] == BACKGROUND_FOAMBLOCK_Normal_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_Normal_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_Normal_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_Normal_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_Normal_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_Normal_6
                    ) {
                    count++;
                }
            }
        }
        return count;
    }

    public int GetStageTargetEggy() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                // Counts every cell holding one of the four eggy codes and keeps scanning to the
                // end to give a total, unlike the early-exit Have checks.
                if(
                    _data[i,j] == BACKGROUND_EGGY_1 ||
                    _data[i,j] == BACKGROUND_EGGY_2 ||
                    _data[i,j] == BACKGROUND_EGGY_3 ||
                    _data[i,j] == BACKGROUND_EGGY_4) {
                    count++;
                }
            }
        }
        return count;
    }

    public int GetStageTargetFoamFix() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                // Only the six FIX foam codes are matched; none of them appears in
                // GetStageTargetFoam's explicit list.
                if(
                    _data[i,j] == BACKGROUND_FOAMBLOCK_FIX_1 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_FIX_2 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_FIX_3 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_FIX_4 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_FIX_5 ||
                    _data[i,j] == BACKGROUND_FOAMBLOCK_FIX_6
                    ) {
                    count++;
                }
            }
        }
        return count;
    }

    public int GetStageFoamColorNum() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                // This is a range test from BACKGROUND_FOAMBLOCK_1_1 to BACKGROUND_FOAMBLOCK_6_6
                // inclusive, so the result depends on how the constants are numbered. Unlike
                // GetStageTargetFoam's explicit list, whether the Normal and FIX codes fall inside
                // depends on their values.
                if(
                        _data[i,j] >= BACKGROUND_FOAMBLOCK_1_1 && _data[i,j] <= BACKGROUND_FOAMBLOCK_6_6
                    ) {
                    count += 1;
                }
            }
        }
        return count;
    }

    public int GetStageKeyNum() {
        int count = 0;
        for(int i = 0; i < GetStageRow(); i++) {
            for(int j = 0; j < GameEngine.GetInstance().colum; j++) {
                // A key inside a cloud chain, with or without mud, still counts as one key. That
                // makes 16 matching codes: the bare key, three cloud-chain levels and twelve
                // cloud-chain-with-mud combinations.
                if(_data[i,j] == BACKGROUND_KEY 
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_1
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_2
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_3
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_1_MUD_4
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_1
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_2
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_3
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_2_MUD_4
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_1
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_2
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_3
                    || _data[i,j] == BACKGROUND_KEY_CLOUD_CHAIN_3_MUD_4) {
                    count += 1;
                }
            }
        }
        return count;
    }

    public int GetStageWallNum() {
        int count = 0;
        // Unlike the other scans, this one tests _data itself before the loop; GetStageRow would
        // already give 0 for a null array.
        if(_data == null) return 0;
        for(int i = 0; i < GetStageRow(); i++) {
            // The column bound here is the literal 9, not GameEngine's colum or GetStageColum.
            // Only the first nine columns are examined, and an array narrower than nine columns
            // would throw.
            for(int j = 0; j < 9; j++) {
                // Besides the named wall, mushroom 3 to 5 and sun codes, the raw codes 8 and 9 are
                // also counted.
                if(_data[i,j] == BACKGROUND_BLOCK_WALL
                    || _data[i,j] == 8
                    || _data[i,j] == 9
                    || _data[i,j] == BACKGROUND_MUSHROOM_3
                    || _data[i,j] == BACKGROUND_MUSHROOM_4
                    || _data[i,j] == BACKGROUND_MUSHROOM_5
                    || _data[i,j] == BACKGROUND_SUN) {
                    count += 1;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Walks from the highest playable row index downward and returns the first row with at least
    /// one cell that is neither wall nor sun. If every playable row is all wall or sun, it falls
    /// back to GetStageRow() - 1, which is -1 for null _data. Example: with 9 playable rows where
    /// rows 7 and 8 are all wall, it returns 6.
    /// </summary>
    public int GetToppestRow() {
        for(int i = GetStageRow() - 1; i >= 0; i--) {
            // Uses GetStageColum, the full array width, rather than GameEngine's colum used by the
            // counting scans.
            for(int j = 0; j < GetStageColum(); j++) {
                if(_data[i,j] != BACKGROUND_BLOCK_WALL && _data[i,j] != BACKGROUND_SUN) {
                    return i;
                }
            }
        }
        return GetStageRow() - 1;
    }

    /// <summary>
    /// Mirrors GetToppestRow, scanning from row 0 upward. The fallback is 0, which is also the
    /// result for null _data, so an all-wall stage and a null array cannot be told apart here.
    /// </summary>
    public int  GetBottomRow() {
          for(int i = 0; i < GetStageRow(); i++) {
              for(int j = 0; j < GetStageColum(); j++) {
                  if(_data[i,j] != BACKGROUND_BLOCK_WALL && _data[i,j] != BACKGROUND_SUN) {
                      return i;
                  }
              }
          }
          return 0;
     }

    public int GetStageRow() {
        if(_data == null) return 0;
        // The last three rows of the array are excluded from the playable height. For a 12-row
        // array this returns 9, so scans cover rows 0 to 8 and rows 9 to 11 stay outside them; row
        // 10 is read by DiamondForbiddenBirthInColum.
        return _data.GetLength(0)-3;
    }

    public int GetStageColum() {
        // Width is the array's second dimension. It can differ from GameEngine's colum, which most
        // of the scans above use instead.
        if(_data == null) return 0; 
        return _data.GetLength(1);
    }

    /// <summary>
    /// Returns true when a diamond may not be born in column c. Any column outside 0 to
    /// GetStageColum() - 1 is forbidden, and this also covers null _data, since the width is then 0
    /// and no c passes the test.
    /// </summary>
    public bool DiamondForbiddenBirthInColum(int c) {
        if(c < 0 || c >= GetStageColum()) {
            return true;
        }
        // The cell in row GetStageRow() + 1, the second of the three rows beyond the playable
        // height, decides: 0 allows a birth and any other value forbids it. Example: a 12-row
        // array gives GetStageRow() of 9, so this reads row 10.
        if(_data[GetStageRow() + 1, c] == 0) {
            return false;
        }
        return true;
    }
}
