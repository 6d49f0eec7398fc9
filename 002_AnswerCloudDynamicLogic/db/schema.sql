-- Word counts of the three categories that SkepticClassifier.LoadFromDB reads; words are lower-case.
CREATE TABLE IF NOT EXISTS word_counts (
    category int NOT NULL CHECK (category IN (1, 2, 3)),
    word text NOT NULL,
    count int NOT NULL,
    PRIMARY KEY (category, word)
);
