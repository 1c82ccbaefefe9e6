USE pos;
REPLACE INTO productlevel VALUES (2, 'Kitchen'), (3, 'Bar');
REPLACE INTO staffroleinventory VALUES (1, 1), (1, 2), (1, 3);
REPLACE INTO materials VALUES (1, 'M01', 'Flour', 'kg', 1000), (2, 'M02', 'Sugar', 'kg', 1), (3, 'M03', 'Salt', 'kg', 1);
DELETE FROM document;
DELETE FROM docdetail;
INSERT INTO document VALUES (1, 57, 2, CURDATE(), 1), (2, 58, 2, CURDATE(), 2), (3, 59, 2, CURDATE(), 2), (4, 58, 2, CURDATE(), 1),
(5, 57, 3, CURDATE(), 2), (6, 58, 3, CURDATE(), 2),
(7, 1, 1, CURDATE(), 2), (8, 2, 1, CURDATE(), 2), (9, 3, 1, CURDATE(), 2), (10, 2, 1, CURDATE(), 1), (11, 2, 2, CURDATE(), 2),
(12, 2, 1, CURDATE() - INTERVAL 1 MONTH, 2), (13, 57, 1, CURDATE() - INTERVAL 1 MONTH, 1);
INSERT INTO docdetail VALUES (1, 1, -1, 5), (1, 2, -1, 1200), (1, 3, -1, 2), (2, 1, 3, 0), (2, 2, 1500, 0), (3, 1, 4, 0), (4, 3, 9, 0),
(5, 1, 8, 5), (6, 1, 99, 0),
(7, 1, 2000, 0), (8, 1, 1000, 0), (9, 1, 500, 0), (10, 1, 9999, 0), (11, 1, 7777, 0), (12, 1, 3333, 0), (13, 1, 1, 1);
