namespace LansaNix.Server.Accounts;

// Account-scoped character metadata.
public sealed record Role(
    long Id, 
    string Account, 
    int Area,
    string Name, 
    int Sex, 
    int Career, 
    int Level, 
    int Hair, 
    long CreateTime, 
    long LastLoginTime, 
    long SceneEntry, 
    float X, 
    float Y, 
    float Z,
    float Face
);
